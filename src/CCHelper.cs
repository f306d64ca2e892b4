using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// Typed lookups in a client configuration. Each returns the key's value when the key is there
    /// and parses, else the fallback. Callers use them as plain or as extension methods.
    /// </summary>
    public static class CCHelper
    {
        public static bool GetBool(this Dictionary<string, string> a_configuration, string a_key, bool a_default)
        {
            return a_configuration.TryGetValue(a_key, out string l_value) && bool.TryParse(l_value, out bool l_result) ? l_result : a_default;
        }

        public static int GetInt(this Dictionary<string, string> a_configuration, string a_key, int a_default)
        {
            return a_configuration.TryGetValue(a_key, out string l_value) && int.TryParse(l_value, out int l_result) ? l_result : a_default;
        }

        public static string GetString(this Dictionary<string, string> a_configuration, string a_key, string a_default)
        {
            return a_configuration.TryGetValue(a_key, out string l_value) ? l_value : a_default;
        }
    }
}
