// Stand-in for the server framework (CALBEREL.Atlas): its guid type, a value type over a Guid.
using System;

namespace CALBEREL.Atlas
{
    public struct ATGuid : IEquatable<ATGuid>
    {
        private readonly Guid m_value;

        public ATGuid(Guid a_value)
        {
            m_value = a_value;
        }

        public static readonly ATGuid Empty = new ATGuid(Guid.Empty);

        public static ATGuid EmptyGuid()
        {
            return Empty;
        }

        public static bool TryParse(string a_text, out ATGuid a_guid)
        {
            bool l_ok = Guid.TryParse(a_text, out Guid l_value);
            a_guid = new ATGuid(l_value);
            return l_ok;
        }

        public bool Equals(ATGuid a_other)
        {
            return m_value == a_other.m_value;
        }

        public override bool Equals(object a_other)
        {
            return a_other is ATGuid l_other && Equals(l_other);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
