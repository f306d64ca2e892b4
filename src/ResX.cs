/*
 * Wraps this module's resource lookups in pairs. Each string property fetches its text immediately
 * through ATResourceServices.GetString, and its Obj twin returns a new ATResourceString holding
 * the same base name and key, for the holder to resolve later.
 */
using CALBEREL.Atlas.Resource;

namespace CALBEREL.Atlas.ClientConfig
{
    internal sealed class ResX
    {
        /// <summary>
        /// The two config-error pairs use the ClientConfigCltExport base name, while every other
        /// pair uses ClientConfigSrvExport, the SystemSatelliteAssemblyBaseName in ATCCSrvDefines.
        /// Every key starts with a lowercase "ids_", unlike the property names.
        /// </summary>
        public static string Ids_CannotReadConfig
        {
            get { return ATResourceServices.GetString("ClientConfigCltExport", "ids_CannotReadConfig"); }
        }

        public static ATResourceString Ids_CannotReadConfigObj
        {
            get { return new ATResourceString("ClientConfigCltExport", "ids_CannotReadConfig"); }
        }

        public static string Ids_CannotSaveConfig
        {
            get { return ATResourceServices.GetString("ClientConfigCltExport", "ids_CannotSaveConfig"); }
        }

        public static ATResourceString Ids_CannotSaveConfigObj
        {
            get { return new ATResourceString("ClientConfigCltExport", "ids_CannotSaveConfig"); }
        }

        /// <summary>
        /// Ids_KeysSpace supplies the Space entry in ClientConfigSettings.AvailableHotkeys.
        /// </summary>
        public static string Ids_KeysSpace
        {
            get { return ATResourceServices.GetString("ClientConfigSrvExport", "ids_KeysSpace"); }
        }

        public static ATResourceString Ids_KeysSpaceObj
        {
            get { return new ATResourceString("ClientConfigSrvExport", "ids_KeysSpace"); }
        }

        public static string Ids_LogCategory_ModuleDescr
        {
            get { return ATResourceServices.GetString("ClientConfigSrvExport", "ids_LogCategory_ModuleDescr"); }
        }

        public static ATResourceString Ids_LogCategory_ModuleDescrObj
        {
            get { return new ATResourceString("ClientConfigSrvExport", "ids_LogCategory_ModuleDescr"); }
        }

        public static string Ids_ModuleDescr
        {
            get { return ATResourceServices.GetString("ClientConfigSrvExport", "ids_ModuleDescr"); }
        }

        public static ATResourceString Ids_ModuleDescrObj
        {
            get { return new ATResourceString("ClientConfigSrvExport", "ids_ModuleDescr"); }
        }

        public static string Ids_ModuleDisplayName
        {
            get { return ATResourceServices.GetString("ClientConfigSrvExport", "ids_ModuleDisplayName"); }
        }

        public static ATResourceString Ids_ModuleDisplayNameObj
        {
            get { return new ATResourceString("ClientConfigSrvExport", "ids_ModuleDisplayName"); }
        }
    }
}
