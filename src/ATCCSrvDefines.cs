namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// Constant identifiers used by the client configuration server module.
    /// </summary>
    public static class ATCCSrvDefines
    {
        /// <summary>
        /// Setup IDs start at 1. The current setup ID equals the first one.
        /// </summary>
        public const int SetupIdFirst = 1;

        // current setup ID
        public const int SetupIdCurrent = SetupIdFirst;

        // assembly and system resource IDs:
        public const string SystemSatelliteAssemblyBaseName = "ClientConfigSrvExport";
        /// <summary>
        /// The resource identifier reuses the satellite assembly base name. The base name then
        /// prefixes the namespace to it, giving "CALBEREL.Atlas.ClientConfig.ClientConfigSrvExport".
        /// </summary>
        public const string SystemResourceIdentifier = SystemSatelliteAssemblyBaseName;
        public const string SystemResourceBaseName = "CALBEREL.Atlas.ClientConfig." + SystemResourceIdentifier;

        public const string ManagerObjectName = "ClientConfig.Manager";

        #region LogCategory

        public static class LogCategory
        {
            public const string Module = "ClientConfig.LogCategory.Module";
        }
        #endregion

        #region Template

        public static class Template
        {
            public static class Client
            {
                /// <summary>
                /// This is the same path as the settings root attribute on ClientConfigSettings.
                /// Changing one without the other points them at different locations.
                /// </summary>
                public const string RootPath = "ClientConfig/CFG/General";
            }
        }

        #endregion
    }

}
