using System;

namespace Encore.BL.DataParsing
{
    /// <summary>
    /// A calendar day.
    /// </summary>
    public class EncoreDay
    {
        private DateTime _day;

        public EncoreDay(DateTime day)
        {
            _day = day.Date;
        }

        /// <summary>
        /// The day at midnight.
        /// </summary>
        public DateTime Day
        {
            get { return _day; }
        }

        public override string ToString()
        {
            return _day.ToString("yyyy-MM-dd");
        }
    }
}
