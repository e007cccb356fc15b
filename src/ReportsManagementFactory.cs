using Encore.DI;

namespace Encore.ReportsManagement.Contract.Factories
{
    /// <summary>
    /// Hands out the reports management classes by their interface.
    /// </summary>
    public static class ReportsManagementFactory
    {
        /// <summary>
        /// Returns a new object of the class registered under the interface's name without its leading I.
        /// </summary>
        public static T GetObject<T>()
        {
            return (T)DIContext.GetObject(typeof(T).Name.Substring(1));
        }
    }
}
