// Stand-in for the server framework's resource services (CALBEREL.Atlas.Resource): finds the
// resources of a given file name among the loaded assemblies and reads a text from them.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace CALBEREL.Atlas.Resource
{
    public static class ATResourceServices
    {
        /// <summary>The text of the key in the resources named a_file, or null where there is none.</summary>
        public static string GetString(string a_file, string a_key)
        {
            return FindResources(a_file)?.GetString(a_key);
        }

        private static ResourceManager FindResources(string a_file)
        {
            string l_suffix = "." + a_file + ".resources";
            foreach (Assembly l_assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                string l_name = l_assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(l_suffix, StringComparison.Ordinal) || n == a_file + ".resources");
                if (l_name != null)
                {
                    return new ResourceManager(l_name.Substring(0, l_name.Length - ".resources".Length), l_assembly);
                }
            }
            return null;
        }
    }

    /// <summary>A resource text that is looked up when it is turned into a string.</summary>
    public class ATResourceString
    {
        private readonly string m_file;
        private readonly string m_key;

        public ATResourceString(string a_file, string a_key)
        {
            m_file = a_file;
            m_key = a_key;
        }

        public override string ToString()
        {
            return ATResourceServices.GetString(m_file, m_key);
        }
    }
}
