// Stand-in for the server framework (CALBEREL.Atlas.Visualization): converts the extended
// settings between a DataSet, its XML with schema, and key/value pairs from the rows' Key and
// Value columns. Null stays null.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace CALBEREL.Atlas.Visualization
{
    /// <summary>Extended settings read back from their string form.</summary>
    public class ATExtendedSettings : DataSet
    {
    }

    public static class ATExtendedSettingsFactory
    {
        public static string ConvertExtendedSettings(DataSet a_settings)
        {
            if (a_settings == null) { return null; }
            using (var l_writer = new StringWriter())
            {
                a_settings.WriteXml(l_writer, XmlWriteMode.WriteSchema);
                return l_writer.ToString();
            }
        }

        public static ATExtendedSettings ConvertExtendedSettings(string a_serialization)
        {
            if (a_serialization == null) { return null; }
            var l_settings = new ATExtendedSettings();
            using (var l_reader = new StringReader(a_serialization))
            {
                l_settings.ReadXml(l_reader, XmlReadMode.ReadSchema);
            }
            return l_settings;
        }

        public static IEnumerable<KeyValuePair<string, string>> ConvertExtendedSettings(ATExtendedSettings a_settings)
        {
            if (a_settings == null) { return null; }
            var l_pairs = new List<KeyValuePair<string, string>>();
            foreach (DataTable l_table in a_settings.Tables)
            {
                if (!l_table.Columns.Contains("Key") || !l_table.Columns.Contains("Value")) { continue; }
                foreach (DataRow l_row in l_table.Rows)
                {
                    l_pairs.Add(new KeyValuePair<string, string>(Convert.ToString(l_row["Key"]), Convert.ToString(l_row["Value"])));
                }
            }
            return l_pairs;
        }
    }
}
