// Stand-in for the server framework (CALBEREL.Atlas): event data carrying one value.
using System;

namespace CALBEREL.Atlas
{
    public class ATEventArg<T> : EventArgs
    {
        public ATEventArg(T a_value)
        {
            Value = a_value;
        }

        public T Value { get; }
    }
}
