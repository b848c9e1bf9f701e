using System;
using System.Collections.Generic;
using System.Linq;

namespace Spitfire.Mvc.Website.ViewModels
{
    public class DayOfMonth
    {
        #region Constructors

        public DayOfMonth(int month)
        {
            Month = month;
        }

        #endregion

        #region Properties

        // 0 when the month is not known
        public int Month { get; private set; }

        // A leap year, so that 29 February can be chosen; every day up to 31 when the month is not known
        public IEnumerable<int> Days
        {
            get
            {
                return Enumerable.Range(1, Month >= 1 && Month <= 12 ? DateTime.DaysInMonth(2000, Month) : 31);
            }
        }

        #endregion
    }
}
