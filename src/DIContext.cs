using System;
using System.Collections.Generic;
using Encore.DAL.PatientTherapyData;
using Encore.ReportsManagement;

namespace Encore.DI
{
    /// <summary>
    /// Makes the program's registered classes by name.
    /// </summary>
    public static class DIContext
    {
        private static readonly IDictionary<string, Type> _registry = new Dictionary<string, Type>
        {
            { "PTDDataAccess", typeof(PTDDataAccess) },
            { "RetrieveTherapyReportData", typeof(RetrieveTherapyReportData) }
        };

        /// <summary>
        /// Returns a new object of the class registered under the name.
        /// </summary>
        public static object GetObject(string name)
        {
            return Activator.CreateInstance(_registry[name]);
        }
    }
}
