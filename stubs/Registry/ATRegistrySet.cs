// Stand-in for the server framework's registry sets (CALBEREL.Atlas.Registry). A set's units are
// its fields marked [ATRegistryUnit]; they are kept in ATRegistryStore under
// root path / instance name / unit key, per owner.
using System;
using System.Reflection;

namespace CALBEREL.Atlas.Registry
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ATRegistrySetAttribute : Attribute
    {
        /// <summary>The set's name is the server's to look it up by; the stand-in needs only its path.</summary>
        public ATRegistrySetAttribute(string a_name, string a_path)
        {
            Path = a_path;
        }

        public string Path { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ATRegistryUnitAttribute : Attribute
    {
        public ATRegistryUnitAttribute(string a_key)
            : this(a_key, ATRegistryDepartments.Department.Client)
        {
        }

        /// <summary>The stand-in keeps one store for all departments.</summary>
        public ATRegistryUnitAttribute(string a_key, ATRegistryDepartments.Department a_department)
        {
            Key = a_key;
        }

        public string Key { get; }

        /// <summary>Set by the administration only; the store keeps it like any other unit.</summary>
        public bool ReadOnly { get; set; }
    }

    public static class ATRegistryDepartments
    {
        public enum Department
        {
            Client
        }
    }

    public class ATRegistrySet
    {
        /// <summary>Where the set's units are kept; a root set takes the path of its attribute.</summary>
        internal virtual string Path
        {
            get { return GetType().GetCustomAttribute<ATRegistrySetAttribute>()?.Path ?? string.Empty; }
        }
    }

    public class ATRegistrySetRoot : ATRegistrySet
    {
    }

    public class ATRegistrySetArray : ATRegistrySet
    {
        private string m_path;

        internal override string Path
        {
            get { return m_path; }
        }

        /// <summary>
        /// Fills every unit from the store at parent path / instance name / unit key for the owner;
        /// a unit the store lacks keeps its value.
        /// </summary>
        public void Read(ATRegistrySet a_parent, string a_instanceName, ATGuid a_ownerGuid, string a_templateCategory)
        {
            m_path = a_parent.Path + "/" + a_instanceName;
            foreach (FieldInfo l_field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var l_unit = l_field.GetCustomAttribute<ATRegistryUnitAttribute>();
                if (l_unit != null && ATRegistryStore.TryGet(a_ownerGuid, m_path + "/" + l_unit.Key, out object l_value))
                {
                    l_field.SetValue(this, l_value);
                }
            }
        }

        /// <summary>Stores every unit for the owner at the location of the last Read.</summary>
        public void Write(ATGuid a_ownerGuid)
        {
            if (m_path == null)
            {
                throw new InvalidOperationException("A registry set is written where it was read: call Read first.");
            }
            foreach (FieldInfo l_field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var l_unit = l_field.GetCustomAttribute<ATRegistryUnitAttribute>();
                if (l_unit != null)
                {
                    ATRegistryStore.Set(a_ownerGuid, m_path + "/" + l_unit.Key, l_field.GetValue(this));
                }
            }
        }
    }
}
