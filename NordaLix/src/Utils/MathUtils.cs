/*
 * Compares boxed numbers for equality by type, and adds small checks on doubles, bit masks and a
 * shared random coin flip.
 */
using System;

namespace NordaLix.Utils
{
    public class MathUtils
    {
        public static Random Generator = new Random();
        public static int Compare(object o1, object o2)
        {
            return 0;
        }

        public static bool IsFloat(object o)
        {
            Type t = o.GetType();
            return t == typeof(double) || t == typeof(decimal) || t == typeof(float);
        }

        public static bool IsInteger(object o)
        {
            Type t = o.GetType();
            return t == typeof(long) || t == typeof(int) || t == typeof(short) || t == typeof(byte) || t == typeof(ulong) || t == typeof(uint) || t == typeof(ushort);
        }
        public static bool IsLarge(object o)
        {
            // True only for a boxed ulong above long.MaxValue, which is the range Convert.ToInt64
            // cannot hold.
            if (o.GetType() == typeof(ulong)) return ((ulong)o).CompareTo(long.MaxValue) == 1;
            return false;
        }

        /// <summary>
        /// If either side is a float type, both are compared as double, so int 1 equals 1.0f. Two
        /// integer types are compared as long, so int 5 equals ulong 5. Anything else falls back to
        /// object.Equals.
        /// </summary>
        public static bool Equal(object o1, object o2)
        {
            if (IsFloat(o1) || IsFloat(o2)) return Convert.ToDouble(o1).Equals(Convert.ToDouble(o2));
            if (IsInteger(o1) && IsInteger(o2))
            {
                //Uint64 will break Convert.ToInt64(...)
                if (IsLarge(o1) && IsLarge(o2)) return o1.Equals(o2);
                if (IsLarge(o1) || IsLarge(o2)) return false;
                return Convert.ToInt64(o1).Equals(Convert.ToInt64(o2));
            }

            return o1.Equals(o2);
        }
        
        public static bool Whole(double value)
        {
            return value % 1 == 0;
        }

        public static bool HasValue(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        public static bool RandomChoice()
        {
            // Next returns 0 to 999999, and only 500001 and above count, so true comes up in
            // 499999 of every 1000000 draws.
            return Generator.Next(0, 1000000) > 500000;
        }

        public static bool CheckBit(int value, int bit)
        {
            // True when every bit set in bit is also set in value; a bit of 0 always gives true.
            return (value & bit) == bit;
        }
    }
}
