// Stand-in for the server framework's user-settings store (CALBEREL.Atlas.Settings). A settings
// class names its root path with [ATUserSettingsRootPath]; its units are the properties marked
// [ATUserSettingsUnit], on the object and on the group objects beneath it (the properties whose
// type comes from the settings class's own assembly), kept at root path / property path
// (e.g. Hotkeys/BringToFront/Key) per user, in the same in-memory store as the registry.
using CALBEREL.Atlas.Registry;
using System;
using System.Reflection;

namespace CALBEREL.Atlas.Settings
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ATUserSettingsRootPathAttribute : Attribute
    {
        public ATUserSettingsRootPathAttribute(string a_path)
        {
            Path = a_path;
        }

        public string Path { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ATUserSettingsUnitAttribute : Attribute
    {
        public ATUserSettingsUnitAttribute()
        {
        }

        /// <summary>The flag is the server's; the stand-in stores every unit alike.</summary>
        public ATUserSettingsUnitAttribute(bool a_flag)
        {
        }
    }

    public class ATUserSettings
    {
        private readonly ATGuid m_userGuid;

        public ATUserSettings(ATGuid a_userGuid)
        {
            m_userGuid = a_userGuid;
        }

        /// <summary>Loads the user's stored values; a unit the store lacks keeps its value.</summary>
        public void Read()
        {
            Visit(this, RootPath, (a_owner, a_property, a_path) =>
            {
                if (ATRegistryStore.TryGet(m_userGuid, a_path, out object l_value))
                {
                    a_property.SetValue(a_owner, l_value);
                }
            });
        }

        /// <summary>Stores every unit's value for the user.</summary>
        public void Save()
        {
            Visit(this, RootPath, (a_owner, a_property, a_path) => ATRegistryStore.Set(m_userGuid, a_path, a_property.GetValue(a_owner)));
        }

        private string RootPath
        {
            get { return GetType().GetCustomAttribute<ATUserSettingsRootPathAttribute>()?.Path ?? string.Empty; }
        }

        private void Visit(object a_owner, string a_path, Action<object, PropertyInfo, string> a_unit)
        {
            foreach (PropertyInfo l_property in a_owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                string l_path = a_path + "/" + l_property.Name;
                if (l_property.GetCustomAttribute<ATUserSettingsUnitAttribute>() != null)
                {
                    a_unit(a_owner, l_property, l_path);
                }
                else if (l_property.PropertyType.Assembly == GetType().Assembly && l_property.GetIndexParameters().Length == 0)
                {
                    object l_group = l_property.GetValue(a_owner);
                    if (l_group != null) { Visit(l_group, l_path, a_unit); }
                }
            }
        }
    }
}
