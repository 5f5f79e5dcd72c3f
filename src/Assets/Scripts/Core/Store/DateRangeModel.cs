using System;

namespace GA
{
    [Serializable]
    public class DateRangeModel
    {
        public long endDate;
    }
}
