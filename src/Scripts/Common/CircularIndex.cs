/*
 * Steps an integer through the inclusive range min to max and wraps past either end, so the
 * sequence repeats in both directions.
 */
namespace GA {

    public class CircularIndex
    {
        private int min, max, val;

        public CircularIndex(int min, int max)
        {
            // Starting one below min makes the first GetNextNumber call return min rather than
            // skip it.
            val = (min - 1);
            this.min = min;
            this.max = max;
        }

        public CircularIndex(int value, int min, int max) : this(min, max)
        {
            val = value;
        }

        public int GetNextNumber()
        {
            // Wrap example with min 0 and max 2: the value 2 becomes 3, which is above max, so 0
            // is returned.
            if ((++val) > max)
                val = min;

            return val;
        }

        public int GetPrevNumber()
        {
            if ((--val) < min)
                val = max;

            return val;
        }

        public void SetMaxValue(int max)
        {
            this.max = max;
        }

    }

}
