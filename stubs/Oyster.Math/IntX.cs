// Stand-in for Oyster.Math.IntX (IntX big-integer library, not served): only the members the EDB reader
// calls (Parse with a base, comparisons, use as a dictionary key, ToString), over System.Numerics.BigInteger.
using System;
using System.Globalization;
using System.Numerics;

namespace Oyster.Math
{
    [Serializable]
    public struct IntX : IComparable<IntX>, IComparable, IEquatable<IntX>
    {
        private readonly BigInteger m_value;

        private IntX(BigInteger p_value)
        {
            m_value = p_value;
        }

        /// <summary>
        /// Parses a non-negative number written in base 10 or 16.
        /// </summary>
        public static IntX Parse(string value, uint numberBase)
        {
            if (numberBase == 16)
                return new IntX(BigInteger.Parse("0" + value, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
            if (numberBase == 10)
                return new IntX(BigInteger.Parse(value, CultureInfo.InvariantCulture));
            throw new ArgumentException("Unsupported base", "numberBase");
        }

        /// <summary>
        /// The number in hexadecimal, so that Parse(ToString(), 16) gives it back.
        /// </summary>
        public override string ToString()
        {
            string strHex = m_value.ToString("X", CultureInfo.InvariantCulture).TrimStart('0');
            return strHex.Length == 0 ? "0" : strHex;
        }

        public int CompareTo(IntX other) { return m_value.CompareTo(other.m_value); }
        public int CompareTo(object obj) { return obj is IntX ? CompareTo((IntX)obj) : 1; }
        public bool Equals(IntX other) { return m_value.Equals(other.m_value); }
        public override bool Equals(object obj) { return obj is IntX && Equals((IntX)obj); }
        public override int GetHashCode() { return m_value.GetHashCode(); }

        public static bool operator ==(IntX a, IntX b) { return a.m_value == b.m_value; }
        public static bool operator !=(IntX a, IntX b) { return a.m_value != b.m_value; }
        public static bool operator >(IntX a, IntX b) { return a.m_value > b.m_value; }
        public static bool operator <(IntX a, IntX b) { return a.m_value < b.m_value; }
        public static bool operator >=(IntX a, IntX b) { return a.m_value >= b.m_value; }
        public static bool operator <=(IntX a, IntX b) { return a.m_value <= b.m_value; }
    }
}
