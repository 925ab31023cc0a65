// Stand-in for SciChart.Data.Model.Range<T>.
using System;
using System.Collections.Generic;

namespace SciChart.Data.Model
{
    /// <summary>
    /// A range of T; two ranges are equal when their bounds are.
    /// </summary>
    public abstract class Range<T> : IRange where T : IComparable
    {
        protected Range()
        {
        }

        protected Range(T min, T max)
        {
            Min = min;
            Max = max;
        }

        public T Min { get; set; }

        public T Max { get; set; }

        IComparable IRange.Min
        {
            get { return Min; }
            set { Min = (T)Convert.ChangeType(value, typeof(T)); }
        }

        IComparable IRange.Max
        {
            get { return Max; }
            set { Max = (T)Convert.ChangeType(value, typeof(T)); }
        }

        public abstract DoubleRange AsDoubleRange();

        /// <summary>
        /// True when the value lies between Min and Max, bounds included.
        /// </summary>
        public bool IsValueWithinRange(IComparable value)
        {
            T v = (T)Convert.ChangeType(value, typeof(T));
            return v.CompareTo(Min) >= 0 && v.CompareTo(Max) <= 0;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Range<T>;
            return other != null && other.GetType() == GetType()
                && EqualityComparer<T>.Default.Equals(Min, other.Min)
                && EqualityComparer<T>.Default.Equals(Max, other.Max);
        }

        public override int GetHashCode()
        {
            return (Min == null ? 0 : Min.GetHashCode()) * 397 ^ (Max == null ? 0 : Max.GetHashCode());
        }

        public override string ToString()
        {
            return string.Format("{0}: Min={1}, Max={2}", GetType().Name, Min, Max);
        }
    }
}
