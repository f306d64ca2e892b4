using CALBEREL.Atlas;
using CALBEREL.Atlas.Registry;
using CALBEREL.Atlas.Threading;
using CALBEREL.Atlas.Template;
using System;
using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// This Registry Set defines all UMS Telephony Template registry structures.
    /// Client can use the registry (Lock/Update etc.) and work will need to assemble regstries from the database
    /// </summary>
    [ATRegistrySet("CCRegistryRootTelephony", "Telephony/CFG/General")]
    public class CCRegistryRootTelephony : ATRegistrySetRoot
    {
    }

    /// <summary>
    /// This Registry Set defines all UMS Telephony Template registry structures.
    /// Client can use the registry (Lock/Update etc.) and work will need to assemble regstries from the database
    /// </summary>
    [ATRegistrySet("CCRegistryTemplateTelephony", "")]
    public class CCRegistryTemplateTelephony : ATRegistrySetArray
    {
        /// <summary>
        /// Contains all keys for registry access (used by clients).
        /// </summary>
        public class Constants
        {
            /// <summary>Root part of the registry (without instance)</summary>
            public const string RootPath = "Telephony/CFG/General";

            /// <summary>Category to use for registy (for overview pages)</summary>
            public const string Category = "Settings.ATTSettingsGeneral";

            /// <summary>RegistrySet name</summary>
            public const string RegistrySetName = nameof(CCRegistryTemplateTelephony);

            /// <summary>Key for using home office number flag</summary>
            public const string AnyDeviceAllowHomeOfficeNumber = "AnyDeviceAllowHomeOfficeNumber";

            /// <summary>Key for using mobile number flag</summary>
            public const string AnyDeviceAllowMobileTelephoneNumber = "AnyDeviceAllowMobileTelephoneNumber";

            /// <summary>Key for using office number flag</summary>
            public const string AnyDeviceAllowTelephoneNumber = "AnyDeviceAllowTelephoneNumber";

            /// <summary>Key for using user defined number flag</summary>
            public const string AnyDeviceAllowUserDefinedNumber = "AnyDeviceAllowUserDefinedNumber";

            /// <summary>Key for using remote device flag</summary>
            public const string AnyDeviceEnabled = "AnyDeviceEnabled";

            /// <summary>Key for using soft phone flag</summary>
            public const string SoftphoneEnabled = "SoftphoneEnabled";

            /// <summary>Key for archive journal behaviour</summary>
            public const string ArchiveJournalInterval = "ArchiveJournalInterval";

            /// <summary>Key for conferencing enabled flag</summary>
            public const string ConferencingEnabled = "ConferencingEnabled";

            /// <summary>Key for conferencing gateway guid</summary>
            public const string ConferencingSIPGateway = "ConferencingSIPGateway";

            /// <summary>Key for telephone integration type</summary>
            public const string IntegrationType = "IntegrationType";

            /// <summary>Key for notification via email flag</summary>
            public const string NotificationEMail = "NotificationEMail";

            /// <summary>Key for for notification deactivation for internal calls flag</summary>
            public const string NotificationDeactivatedForInternalCalls = "NotificationDeactivatedForInternalCalls";

            /// <summary>Key for for notification deactivation for picked up calls flag</summary>
            public const string NotificationDeactivatedForPickedUpCalls = "NotificationDeactivatedForPickedUpCalls";

            /// <summary>Key for turn server enabled flag</summary>
            public const string TurnServerEnabled = "TurnServerEnabled";

            /// <summary>Key for turn server guid</summary>
            public const string TurnServer = "TurnServer";
        }

        /// <summary>Enable AnyDevice of user's home office phone number</summary>
        [ATRegistryUnit("AnyDeviceAllowHomeOfficeNumber", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AnyDeviceAllowHomeOfficeNumber;

        /// <summary>Enable AnyDevice of user's mobile phone number</summary>
        [ATRegistryUnit("AnyDeviceAllowMobileTelephoneNumber", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AnyDeviceAllowMobileTelephoneNumber;

        /// <summary>Enable AnyDevice of user's phone number</summary>
        [ATRegistryUnit("AnyDeviceAllowTelephoneNumber", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AnyDeviceAllowTelephoneNumber;

        /// <summary>Enable AnyDevice of user defined numbers</summary>
        [ATRegistryUnit("AnyDeviceAllowUserDefinedNumber", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AnyDeviceAllowUserDefinedNumber;

        /// <summary>AnyDevice is enabled</summary>
        [ATRegistryUnit("AnyDeviceEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AnyDeviceEnabled;

        /// <summary>Softphone is enabled</summary>
        [ATRegistryUnit("SoftphoneEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_SoftphoneEnabled;

        /// <summary>Number of days a user has to provide feedback before the call is archived.</summary>
        [ATRegistryUnit("ArchiveJournalInterval", ATRegistryDepartments.Department.Client)]
        public int m_ArchiveJournalInterval;

        /// <summary>Conferencing feature is active or not</summary>
        [ATRegistryUnit("ConferencingEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_ConferencingEnabled;

        /// <summary>ID of the SIP Gateway for conferencing</summary>
        [ATRegistryUnit("ConferencingSIPGateway", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public string m_ConferencingSIPGateway;

        /// <summary>Telephony integration</summary>
        [ATRegistryUnit("IntegrationType", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public string m_IntegrationType;

        /// <summary>If user is notified about missed internal calls via EMail</summary>
        [ATRegistryUnit("NotificationEMail", ATRegistryDepartments.Department.Client)]
        public bool m_NotificationEMail;

        /// <summary>If user wants to receive notifications (default naming used in the settings)</summary>
        [ATRegistryUnit("NotificationDeactivatedForInternalCalls", ATRegistryDepartments.Department.Client)]
        public bool m_NotificationDeactivatedForInternalCalls;

        /// <summary>If user wants to receive notifications about picked up calls (default naming used in the settings)</summary>
        [ATRegistryUnit("NotificationDeactivatedForPickedUpCalls", ATRegistryDepartments.Department.Client)]
        public bool m_NotificationDeactivatedForPickedUpCalls;

        /// <summary>Turn server enabled flag</summary>
        [ATRegistryUnit("TurnServerEnabled", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_turnServerEnabled;

        /// <summary>Turn server guid as string</summary>
        [ATRegistryUnit("TurnServer", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public string m_turnServer;

        /// <summary>Enable AnyDevice of user's home office phone number</summary>
        public bool AnyDeviceAllowHomeOfficeNumber { get; set; }

        /// <summary>Enable AnyDevice of user's mobile phone number</summary>
        public bool AnyDeviceAllowMobileTelephoneNumber { get; set; }

        /// <summary>Enable AnyDevice of user's phone number</summary>
        public bool AnyDeviceAllowTelephoneNumber { get; set; }

        /// <summary>Enable AnyDevice of user defined numbers</summary>
        public bool AnyDeviceAllowUserDefinedNumber { get; set; }

        /// <summary>AnyDevice is enabled</summary>
        public bool AnyDeviceEnabled { get; set; }

        /// <summary>Number of days a user has to provide feedback before the call is archived.</summary>
        public int ArchiveJournalInterval { get; set; }

        /// <summary>Conferencing feature is active or not</summary>
        public bool ConferencingEnabled { get; set; }

        /// <summary>ID of the SIP Gateway for conferencing</summary>
        public ATGuid ConferencingSIPGateway { get; set; }

        /// <summary>Telephony integration</summary>
        public ATTemplateIntegrationTypes IntegrationType { get; set; }

        /// <summary>If user is notified about missed internal calls via EMail</summary>
        public bool NotificationEMail { get; set; }

        /// <summary>If user wants to receive notifications (default naming used in the settings)</summary>
        public bool NotificationDeactivatedForInternalCalls { get; set; }

        /// <summary>If user wants to receive notifications about picked up calls (default naming used in the settings)</summary>
        public bool NotificationDeactivatedForPickedUpCalls { get; set; }

        /// <summary>Is turn server enabled?</summary>
        public bool TurnServerEnabled { get; set; }

        /// <summary>Turn server guid</summary>
        public ATGuid TurnServer { get; set; }

        /// <summary>Read lock for template data</summary>
        private static readonly ATIndexedReaderWriterLockSlim s_lock = new ATIndexedReaderWriterLockSlim();

        /// <summary>
        /// Copy the registry fields that were read into the properties
        /// </summary>
        private void AfterDBRead()
        {
            // The registry stores the gateway, integration type and turn server as strings, so
            // these values are parsed back into typed properties here.
            AnyDeviceAllowHomeOfficeNumber = m_AnyDeviceAllowHomeOfficeNumber;
            AnyDeviceAllowMobileTelephoneNumber = m_AnyDeviceAllowMobileTelephoneNumber;
            AnyDeviceAllowTelephoneNumber = m_AnyDeviceAllowTelephoneNumber;
            AnyDeviceAllowUserDefinedNumber = m_AnyDeviceAllowUserDefinedNumber;
            AnyDeviceEnabled = m_AnyDeviceEnabled;
            ArchiveJournalInterval = m_ArchiveJournalInterval;
            ConferencingEnabled = m_ConferencingEnabled;
            // An unparsable or missing gateway string becomes the empty guid instead of throwing.
            ConferencingSIPGateway = ATGuid.TryParse(m_ConferencingSIPGateway, out ATGuid l_gateway) ? l_gateway : ATGuid.EmptyGuid();
            // An unknown or missing integration type falls back to SIP, which is also the
            // constructor default. Enum.TryParse is case-sensitive here.
            IntegrationType = Enum.TryParse(m_IntegrationType, out ATTemplateIntegrationTypes l_integration) ? l_integration : ATTemplateIntegrationTypes.SIP;
            NotificationEMail = m_NotificationEMail;
            NotificationDeactivatedForPickedUpCalls = m_NotificationDeactivatedForPickedUpCalls;
            NotificationDeactivatedForInternalCalls = m_NotificationDeactivatedForInternalCalls;
            TurnServerEnabled = m_turnServerEnabled;
            // A turn server string that fails to parse falls back to the empty guid.
            if (ATGuid.TryParse(m_turnServer, out ATGuid l_turnServer))
            {
                TurnServer = l_turnServer;
            }
            else
            {
                TurnServer = ATGuid.Empty;
            }
        }

        /// <summary>
        /// Copy the properties into the registry fields that are written
        /// </summary>
        private void BeforeDBWrite()
        {
            // Typed values are turned into strings for storage; AfterDBRead parses them back with
            // fallbacks.
            m_AnyDeviceAllowHomeOfficeNumber = AnyDeviceAllowHomeOfficeNumber;
            m_AnyDeviceAllowMobileTelephoneNumber = AnyDeviceAllowMobileTelephoneNumber;
            m_AnyDeviceAllowTelephoneNumber = AnyDeviceAllowTelephoneNumber;
            m_AnyDeviceAllowUserDefinedNumber = AnyDeviceAllowUserDefinedNumber;
            m_AnyDeviceEnabled = AnyDeviceEnabled;
            m_ArchiveJournalInterval = ArchiveJournalInterval;
            m_ConferencingEnabled = ConferencingEnabled;
            m_ConferencingSIPGateway = ConferencingSIPGateway.ToString();
            m_IntegrationType = IntegrationType.ToString();
            m_NotificationEMail = NotificationEMail;
            m_NotificationDeactivatedForPickedUpCalls = NotificationDeactivatedForPickedUpCalls;
            m_NotificationDeactivatedForInternalCalls = NotificationDeactivatedForInternalCalls;
            m_turnServerEnabled = TurnServerEnabled;
            m_turnServer = TurnServer.ToString();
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
            // Reads are locked per owner guid string, so they exclude a concurrent Write for the
            // same tenant but not reads or other tenants.
            s_lock.ExecuteInReaderLock(a_ownerGuid.ToString(), () =>
            {
                base.Read(a_parent, a_instanceName, a_ownerGuid, a_templateCategory);
                AfterDBRead();
            });
        }

        /// <summary>
        /// Write registry to database.
        /// </summary>
        /// <param name="a_ownerGuid">The Owner guid.</param>
        public void Write(ATGuid a_ownerGuid)
        {
            // The copy into the fields and the save run under one writer lock, so a reader of this
            // owner never sees fields that are only partly updated.
            s_lock.ExecuteInWriterLock(a_ownerGuid.ToString(), () =>
            {
                BeforeDBWrite();
                base.Write(a_ownerGuid);
            });
        }

        /// <summary>Ctor</summary>
        public CCRegistryTemplateTelephony()
            : base()
        {
            // Only the fields whose defaults are not false or zero are set here. The remaining
            // fields keep the language defaults, which match the property defaults below.
            m_AnyDeviceAllowHomeOfficeNumber = true;
            m_AnyDeviceAllowMobileTelephoneNumber = true;
            // The journal interval default is 7 days, inside the 0 to 30 range that
            // CopyFromClientConfig enforces.
            m_ArchiveJournalInterval = 7;
            m_ConferencingSIPGateway = ATGuid.EmptyGuid().ToString();
            m_IntegrationType = ATTemplateIntegrationTypes.SIP.ToString();
            m_NotificationDeactivatedForInternalCalls = true;
            m_NotificationDeactivatedForPickedUpCalls = true;
            m_turnServer = ATGuid.Empty.ToString();

            AnyDeviceAllowHomeOfficeNumber = true;
            AnyDeviceAllowMobileTelephoneNumber = true;
            AnyDeviceAllowTelephoneNumber = false;
            AnyDeviceAllowUserDefinedNumber = false;
            AnyDeviceEnabled = false;
            ArchiveJournalInterval = 7;
            ConferencingEnabled = false;
            ConferencingSIPGateway = ATGuid.EmptyGuid();
            IntegrationType = ATTemplateIntegrationTypes.SIP;
            NotificationEMail = false;
            NotificationDeactivatedForInternalCalls = true;
            NotificationDeactivatedForPickedUpCalls = true;
            TurnServerEnabled = false;
            TurnServer = ATGuid.Empty;
        }

        /// <summary>Puts all Tempate registry data into client configuration.</summary>
        public void CopyToClientConfig(Dictionary<string, string> a_configuration)
        {
            if (a_configuration == null)
            {
                throw new ArgumentNullException(nameof(a_configuration));
            }

            // Keys get the "tt/" prefix. IntegrationType and the turn server values are not sent
            // to the client.
            a_configuration["tt/" + Constants.AnyDeviceAllowHomeOfficeNumber] = AnyDeviceAllowHomeOfficeNumber.ToString();
            a_configuration["tt/" + Constants.AnyDeviceAllowMobileTelephoneNumber] = AnyDeviceAllowMobileTelephoneNumber.ToString();
            a_configuration["tt/" + Constants.AnyDeviceAllowTelephoneNumber] = AnyDeviceAllowTelephoneNumber.ToString();
            a_configuration["tt/" + Constants.AnyDeviceAllowUserDefinedNumber] = AnyDeviceAllowUserDefinedNumber.ToString();
            a_configuration["tt/" + Constants.AnyDeviceEnabled] = AnyDeviceEnabled.ToString();
            a_configuration["tt/" + Constants.ArchiveJournalInterval] = ArchiveJournalInterval.ToString();
            a_configuration["tt/" + Constants.ConferencingEnabled] = ConferencingEnabled.ToString();
            a_configuration["tt/" + Constants.ConferencingSIPGateway] = ConferencingSIPGateway.ToString();
            a_configuration["tt/" + Constants.NotificationEMail] = NotificationEMail.ToString();
            a_configuration["tt/" + Constants.NotificationDeactivatedForPickedUpCalls] = NotificationDeactivatedForPickedUpCalls.ToString();
            a_configuration["tt/" + Constants.NotificationDeactivatedForInternalCalls] = NotificationDeactivatedForInternalCalls.ToString();
        }

        /// <summary>
        /// Take (a subset of) the incoming client configuration and transfer content to member variables.
        /// Subset is limited to client config information that can be modified by users or administrators, for example
        /// </summary>
        public void CopyFromClientConfig(Dictionary<string, string> a_configuration)
        {
            // A null dictionary leaves all values unchanged.
            if (a_configuration == null)
            {
                return;
            }
            // Lookups take the "tt/" keys that CopyToClientConfig writes, else the unprefixed keys,
            // and a missing key keeps the current value.
            ArchiveJournalInterval = a_configuration.GetInt("tt/" + Constants.ArchiveJournalInterval, a_configuration.GetInt(Constants.ArchiveJournalInterval, ArchiveJournalInterval));
            // The interval is clamped to 0 through 30 days. For example, -5 becomes 0 and 45
            // becomes 30.
            if (ArchiveJournalInterval < 0)
            {
                ArchiveJournalInterval = 0;
            }
            else if (ArchiveJournalInterval > 30)
            {
                ArchiveJournalInterval = 30;
            }
            // Only the user-editable notification flags and the interval are accepted; all other
            // settings ignore client input.
            NotificationEMail = a_configuration.GetBool("tt/" + Constants.NotificationEMail, a_configuration.GetBool(Constants.NotificationEMail, NotificationEMail));
            NotificationDeactivatedForInternalCalls = a_configuration.GetBool("tt/" + Constants.NotificationDeactivatedForInternalCalls, a_configuration.GetBool(Constants.NotificationDeactivatedForInternalCalls, NotificationDeactivatedForInternalCalls));
            NotificationDeactivatedForPickedUpCalls = a_configuration.GetBool("tt/" + Constants.NotificationDeactivatedForPickedUpCalls, a_configuration.GetBool(Constants.NotificationDeactivatedForPickedUpCalls, NotificationDeactivatedForPickedUpCalls));
        }
    }
}
