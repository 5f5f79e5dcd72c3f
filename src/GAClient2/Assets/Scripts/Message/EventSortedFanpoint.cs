using System;
using System.Collections.Generic;
using System.Linq;

namespace GA
{
    public class EventSortedFanpoint : EventArgs
    {
        public IOrderedEnumerable<KeyValuePair<int, FanPointData>> eventData;
    }
}
