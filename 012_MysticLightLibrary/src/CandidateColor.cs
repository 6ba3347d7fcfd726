/*
 * Represents one colour group: a seed RGB value plus a hit count. Callers test other colours with
 * IsGroupColor and call Increase on each match.
 */
using System;

namespace MysticLightLibrary
{
    public class CandidateColor
    {
        private int r;
        private int g;
        private int b;
        private int count;

        public int R
        {
            get { return r; }
            private set { r = value; }
        }
        public int G
        {
            get { return g; }
            private set { g = value; }
        }
        public int B
        {
            get { return b; }
            private set { b = value; }
        }
        public int Count
        {
            get { return count; }
            private set { count = value; }
        }
        
        public CandidateColor(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
            // A new candidate counts its own seed colour, so Count starts at 1.
            Count = 1;
        }

        /// <summary>
        /// A colour matches only if every channel is within tolerance of the seed. For example,
        /// with seed (100,50,0) and (105,50,0), tolerance 5 matches because 5 is not greater than
        /// 5, while tolerance 4 does not.
        /// </summary>
        public bool IsGroupColor(int r, int g, int b, int tolerance)
        {
            if (IsDiff(this.R, r, tolerance) || IsDiff(this.G, g, tolerance) || IsDiff(this.B, b, tolerance))
            {
                return false;
            }

            return true;
        }

        public void Increase()
        {
            Count++;
        }

        /// <summary>
        /// Math.Abs throws for int.MinValue, so that overflow lands in the catch and counts as a
        /// difference.
        /// </summary>
        private bool IsDiff(int targetValue, int sourceValue, int tolerance)
        {
            try
            {
                if (Math.Abs(targetValue - sourceValue) > tolerance)
                {
                    return true;
                }

            }
            catch
            {
                return true;
            }
            return false;
        }
    }

}
