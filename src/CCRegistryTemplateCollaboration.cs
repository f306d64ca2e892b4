using CALBEREL.Atlas;
using CALBEREL.Atlas.Registry;
using CALBEREL.Atlas.Threading;
using System;
using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// Root registry set for general client configuration; it declares only the path and adds no
    /// members of its own.
    /// </summary>
    [ATRegistrySet("CCRegistryRootClient", "ClientConfig/CFG/General")]
    public class CCRegistryRootClient : ATRegistrySetRoot
    {
    }

    /// <summary>
    /// This Registry Set defines all UMS Collaboration Template registry structures.
    /// Client can use the registry (Lock/Update etc.) and work will need to assemble regstries from the database
    /// </summary>
    [ATRegistrySet("CCRegistryTemplateCollaboration", "")]
    public class CCRegistryTemplateCollaboration : ATRegistrySetArray
    {
        /// <summary>
        /// Contains all keys for registry access (used by clients).
        /// </summary>
        public class Constants
        {
            /// <summary>Root part of the registry (without instance)</summary>
            public const string RootPath = "UMS/CFG/Collaboration";

            /// <summary>Category to use for registy (for overview pages)</summary>
            public const string Category = "UMSCollaborationTemplate";

            /// <summary>RegistrySet name</summary>
            public const string RegistrySetName = nameof(CCRegistryTemplateCollaboration);

            /// <summary>Key for screen sharing enabled flag</summary>
            public const string EnableScreenSharing = "EnableScreenSharing";

            /// <summary>Key for guest access enabled flag</summary>
            public const string EnableWebMeeting = "EnableWebMeeting";

            /// <summary>Key for maximum band width (Screensharing)</summary>
            public const string MaxBandwidth = "MaxBandwidth";

            /// <summary>Key for limit video resolution flag</summary>
            public const string LimitScreenSharingResolution = "LimitScreenSharingResolution";

            /// <summary>Key for use turn server flag</summary>
            public const string TurnServerEnabled = "TurnServerEnabled";

            /// <summary>Key for turn server guid</summary>
            public const string TurnServer = "TurnServer";

            /// <summary>Key for meeting enabled flag</summary>
            public const string MeetingEnabled = "MeetingEnabled";

            /// <summary>Key for meeting video enabled flag</summary>
            public const string MeetingVideoEnabled = "MeetingVideoEnabled";

            /// <summary>Key for meeting screensharing enabled flag</summary>
            public const string MeetingScreensharingEnabled = "MeetingScreensharingEnabled";
        }
        /// <summary>Enable screensharing</summary>
        [ATRegistryUnit("EnableScreenSharing", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_EnableScreenSharing;
        /// <summary>Enable everyone access (Web meeting)</summary>
        [ATRegistryUnit("EnableWebMeeting", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_EnableWebMeeting;
        /// <summary>Maximum bandwith in bits/s</summary>
        [ATRegistryUnit("MaxBandwidth", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public int m_MaxBandwidth;
        /// <summary>Limit rendered resolution to 720p</summary>
        [ATRegistryUnit("LimitScreenSharingResolution", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_LimitScreenSharingResolution;
        /// <summary>Turn server enabled flag</summary>
        [ATRegistryUnit("TurnServerEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_turnServerEnabled;
        /// <summary>Turn server guid as string</summary>
        [ATRegistryUnit("TurnServer", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public string m_turnServer;
        /// <summary>Meeting enabled flag</summary>
        [ATRegistryUnit("MeetingEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_meetingEnabled;
        /// <summary>Meeting video enabled</summary>
        [ATRegistryUnit("MeetingVideoEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_meetingVideoEnabled;
        /// <summary>Meeting screensharing enabled</summary>
        [ATRegistryUnit("MeetingScreensharingEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_meetingScreensharingEnabled;

        /// <summary>Enable screensharing</summary>
        public bool EnableScreenSharing { get; set; }
        /// <summary>Is screen sharing enabled?</summary>
        public bool RdpScreensharingEnabled { get { return EnableScreenSharing; } }

        /// <summary>Enable guest access (Web meeting)</summary>
        public bool EnableWebMeeting { get; set; }
        /// <summary>Is meeting guest access enabled?</summary>
        public bool MeetingGuestEnabled { get { return EnableWebMeeting; } }

        /// <summary>Maximum bandwith in bits/s</summary>
        public int MaxBandwidth { get; set; }
        /// <summary>Limit rendered resolution to 720p</summary>
        public bool LimitScreenSharingResolution { get; set; }

        /// <summary>Is turn server enabled?</summary>
        public bool TurnServerEnabled { get; set; }
        /// <summary>Turn server guid</summary>
        public ATGuid TurnServer { get; set; }

        /// <summary>
        /// Is meeting enabled?
        /// </summary>
        public bool MeetingEnabled { get; set; }
        /// <summary>
        /// Is meeting video enabled?
        /// </summary>
        public bool MeetingVideoEnabled { get; set; }
        /// <summary>
        /// Is meeting screensharing enabled?
        /// </summary>
        public bool MeetingScreensharingEnabled { get; set; }

        /// <summary>Read lock for template data</summary>
        private static readonly ATIndexedReaderWriterLockSlim s_lock = new ATIndexedReaderWriterLockSlim();

        /// <summary>
        /// Copy the registry fields that were read into the properties
        /// </summary>
        private void AfterDBRead()
        {
            // Each property is taken from its backing registry field, so after a read the
            // properties show the stored values rather than the constructor defaults.
            EnableScreenSharing = m_EnableScreenSharing;
            EnableWebMeeting = m_EnableWebMeeting;
            MaxBandwidth = m_MaxBandwidth;
            LimitScreenSharingResolution = m_LimitScreenSharingResolution;
            // The turn server flag and guid are always reset here and never taken from the stored
            // fields, so whatever the registry holds for them never reaches the properties.
            TurnServerEnabled = false;
            TurnServer = ATGuid.Empty;
            MeetingEnabled = m_meetingEnabled;
            MeetingVideoEnabled = m_meetingVideoEnabled;
            MeetingScreensharingEnabled = m_meetingScreensharingEnabled;
        }

        /// <summary>
        /// Copy the properties into the registry fields that are written
        /// </summary>
        private void BeforeDBWrite()
        {
            // Order matters to Write: the properties must be copied into the registry fields
            // before base.Write persists those fields, or stale values would be saved.
            m_EnableScreenSharing = EnableScreenSharing;
            m_EnableWebMeeting = EnableWebMeeting;
            m_MaxBandwidth = MaxBandwidth;
            m_LimitScreenSharingResolution = LimitScreenSharingResolution;
            // The turn server pair is always written as disabled with an empty guid, whatever the
            // properties hold, so this template never persists a turn server.
            m_turnServerEnabled = false;
            m_turnServer = ATGuid.Empty.ToString();
            m_meetingEnabled = MeetingEnabled;
            m_meetingVideoEnabled = MeetingVideoEnabled;
            m_meetingScreensharingEnabled = MeetingScreensharingEnabled;
        }

        /// <summary>
        /// Read registry from database.
        /// </summary>
        /// <param name="a_parent">The parent.</param>
        /// <param name="a_instanceName">Name of the instance.</param>
        /// <param name="a_ownerGuid">The Tenant or CustomerGuid.</param>
        /// <param name="a_templateCategory">The template category.</param>
        public void Read(ATRegistrySet a_parent, string a_instanceName, ATGuid a_ownerGuid, string a_templateCategory)
        {
            // The lock is keyed by the owner guid string, so reads for one tenant can run together
            // but wait while a write for the same tenant is running. Other tenants are not
            // blocked.
            s_lock.ExecuteInReaderLock(a_ownerGuid.ToString(), () => 
            {
                base.Read(a_parent, a_instanceName, a_ownerGuid, a_templateCategory);
                // This must run after base.Read has filled the registry fields; running it first
                // would copy the old values.
                AfterDBRead();
            });
        }

        /// <summary>
        /// Write registry to database.
        /// </summary>
        /// <param name="a_ownerGuid">The Owner guid.</param>
        public void Write(ATGuid a_ownerGuid)
        {
            // The writer lock for this owner keeps readers from seeing a half-updated template
            // during the copy and the save.
            s_lock.ExecuteInWriterLock(a_ownerGuid.ToString(), () =>
            {
                BeforeDBWrite();
                base.Write(a_ownerGuid);
            });
        }

        /// <summary>Ctor</summary>
        public CCRegistryTemplateCollaboration()
            : base()
        {
            // The fields and the properties get the same defaults, so the object is consistent
            // before any read. An unread instance written back stores these values.
            m_EnableScreenSharing = true;
            // 8388608 bits/s is 8 × 1024 × 1024, which is 8 Mibit/s.
            m_MaxBandwidth = 8388608;
            m_LimitScreenSharingResolution = true;
            m_turnServer = ATGuid.Empty.ToString();
            m_meetingEnabled = true;
            m_meetingVideoEnabled = true;
            m_meetingScreensharingEnabled = true;

            // EnableWebMeeting defaults to false, which matches the field's zero value, so the
            // field needs no explicit line above.
            EnableScreenSharing = true;
            EnableWebMeeting = false;
            MaxBandwidth = 8388608;
            LimitScreenSharingResolution = true;
            TurnServerEnabled = false;
            TurnServer = ATGuid.Empty;
            MeetingEnabled = true;
            MeetingScreensharingEnabled = true;
            MeetingVideoEnabled = true;
        }

        /// <summary>Puts all Tempate registry data into client configuration.</summary>
        public void CopyToClientConfig(Dictionary<string, string> a_configuration)
        {
            // A null dictionary is a caller error here, while the IM and telephony
            // CopyFromClientConfig methods simply return on null.
            if (a_configuration == null)
            {
                throw new ArgumentNullException(nameof(a_configuration));
            }

            // Keys get the "co/" prefix so they cannot clash with the "im/" and "tt/" keys in the
            // same dictionary. Booleans are written as "True" or "False". MaxBandwidth and the
            // turn server values are not sent to the client.
            a_configuration["co/" + Constants.EnableScreenSharing] = EnableScreenSharing.ToString();
            a_configuration["co/" + Constants.EnableWebMeeting] = EnableWebMeeting.ToString();
            a_configuration["co/" + Constants.LimitScreenSharingResolution] = LimitScreenSharingResolution.ToString();
            a_configuration["co/" + Constants.MeetingEnabled] = MeetingEnabled.ToString();
            a_configuration["co/" + Constants.MeetingVideoEnabled] = MeetingVideoEnabled.ToString();
            a_configuration["co/" + Constants.MeetingScreensharingEnabled] = MeetingScreensharingEnabled.ToString();
        }

        /// <summary>
        /// Take (a subset of) the incoming client configuration and transfer content to member variables.
        /// Subset is limited to client config information that can be modified by users or administrators, for example
        /// </summary>
        public void CopyFromClientConfig(Dictionary<string, string> a_configuration)
        {
            //no input from users/admins so far, no need for reading from Dict
        }
    }

    /// <summary>
    /// This Registry Set defines all UMS Collaboration Template registry structures.
    /// Client can use the registry (Lock/Update etc.) and work will need to assemble regstries from the database
    /// </summary>
    [ATRegistrySet("CCRegistryRootCollaboration", "UMS/CFG/Collaboration")]
    public class CCRegistryRootCollaboration : ATRegistrySetRoot
    {
    }
}
