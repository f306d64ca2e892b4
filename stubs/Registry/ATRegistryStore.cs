// Stand-in for the server framework's registry store: the server keeps it in its database, this
// keeps it in memory for the process. Values are kept per owner guid and path.
using System.Collections.Generic;

namespace CALBEREL.Atlas.Registry
{
    internal static class ATRegistryStore
    {
        private static readonly Dictionary<(ATGuid, string), object> s_values = new Dictionary<(ATGuid, string), object>();

        internal static bool TryGet(ATGuid a_ownerGuid, string a_path, out object a_value)
        {
            lock (s_values) { return s_values.TryGetValue((a_ownerGuid, a_path), out a_value); }
        }

        internal static void Set(ATGuid a_ownerGuid, string a_path, object a_value)
        {
            lock (s_values) { s_values[(a_ownerGuid, a_path)] = a_value; }
        }
    }
}
