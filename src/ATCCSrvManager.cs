/*
 * Serves the client-configuration module to the host. It turns a section change for one user, a
 * branch, a configuration group or everyone into one OnSectionChanged event per user and a single
 * OnSectionChangedForWebClients event. It also reads each user's client, telephony and
 * collaboration registry templates with the user's guid as owner. The directory supplies the user
 * lists and the licence service supplies the features, both kept as the constructor receives them.
 * Each lookup builds a fresh template and reads it, so it reflects what is stored for the user at
 * call time, and nothing is cached between calls.
 */
using CALBEREL.Atlas.License;
using CALBEREL.Atlas.Template;
using CALBEREL.Atlas.User;
using CALBEREL.Atlas.Visualization;
using System;
using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// The module's manager. The host hands it the user directory and the licence service; it
    /// raises the section-change notifications per affected user and reads each user's templates
    /// with the user's guid as owner.
    /// </summary>
    public class ATCCSrvManager : IATCCSrvManager
    {
        /// <summary>
        /// Queried anew on every branch, group or all-users fire, so users added later are reached
        /// by later fires.
        /// </summary>
        private readonly ATUserDirectory m_userDirectory;
        private readonly ATLicenseService m_licenseService;

        /// <summary>
        /// Neither argument is checked for null. A null directory only fails when a branch, group
        /// or all-users fire queries it, and a null licence service only fails in GetLicense.
        /// </summary>
        public ATCCSrvManager(ATUserDirectory a_userDirectory, ATLicenseService a_licenseService)
        {
            m_userDirectory = a_userDirectory;
            m_licenseService = a_licenseService;
        }

        /// <summary>
        /// Item1 is the user and Item2 the changed sections; it is raised once per user, in the
        /// order the user list gives, before the web-client event.
        /// </summary>
        public event EventHandler<ATEventArg<(ATGuid, CCServerSectionType)>> OnSectionChanged;
        public event EventHandler<ATCCSectionChangedForWebClientsEventArgs> OnSectionChangedForWebClients;

        #region Notifications

        public void FireOnSectionChangedUser(ATGuid aUserGuid, CCServerSectionType aServerSections)
        {
            // A single user goes into AffectedUsers as a one-entry batch, not as an all-users
            // change.
            Fire(new[] { aUserGuid }, aServerSections, false);
        }

        public void FireOnSectionChangedBranch(ATGuid aBranchGuid, CCServerSectionType aServerSections)
        {
            Fire(m_userDirectory.GetUsersOfBranch(aBranchGuid), aServerSections, false);
        }

        public void FireOnSectionChangedConfigGroup(ATGuid aConfigGroupGuid, CCServerSectionType aServerSections)
        {
            Fire(m_userDirectory.GetUsersOfConfigGroup(aConfigGroupGuid), aServerSections, false);
        }

        public void FireOnSectionChanged(CCServerSectionType aServerSections)
        {
            // Only this path sets ChangedSectionsForAllUsers, and AffectedUsers stays empty, so
            // web clients get one flag instead of a per-user map while OnSectionChanged still
            // fires for every user.
            Fire(m_userDirectory.GetUsers(), aServerSections, true);
        }

        /// <summary>
        /// Raises OnSectionChanged once per user, then OnSectionChangedForWebClients once: with the
        /// users in AffectedUsers, or, for all users, with ChangedSectionsForAllUsers.
        /// </summary>
        private void Fire(IEnumerable<ATGuid> a_userGuids, CCServerSectionType a_sections, bool a_allUsers)
        {
            // One args object collects the whole batch, so web clients hear once, after all
            // per-user events, rather than once per user.
            var l_webArgs = new ATCCSectionChangedForWebClientsEventArgs();
            foreach (ATGuid l_userGuid in a_userGuids)
            {
                OnSectionChanged?.Invoke(this, new ATEventArg<(ATGuid, CCServerSectionType)>((l_userGuid, a_sections)));
                if (!a_allUsers) { l_webArgs.AffectedUsers[l_userGuid] = a_sections; }
            }
            // Set after the loop, so the all-users flag is sent even when the directory holds no
            // users.
            if (a_allUsers) { l_webArgs.ChangedSectionsForAllUsers = a_sections; }
            // Raised even for an empty list: a branch with no users gives one event with no
            // affected users and None for all users.
            OnSectionChangedForWebClients?.Invoke(this, l_webArgs);
        }

        #endregion

        #region Per-user lookups

        public (CCRegistryTemplateClient clientTemplate, IReadOnlyDictionary<string, string> extendedSettings) GetClientTemplateForUser(ATGuid userGuid)
        {
            CCRegistryTemplateClient l_template = ReadClientTemplate(userGuid);
            var l_extendedSettings = new Dictionary<string, string>();
            // Holds the extended settings as DataSet XML with schema; a null or empty value yields
            // an empty dictionary, never null.
            string l_serialization = l_template.Misc.ExtendedSettingsSerialization;
            if (!string.IsNullOrEmpty(l_serialization))
            {
                // Parses the XML back into a DataSet, then flattens every table that has Key and
                // Value columns into pairs; a Settings row Foo/Bar = on yields the single entry
                // Foo/Bar → on.
                foreach (var l_setting in ATExtendedSettingsFactory.ConvertExtendedSettings(ATExtendedSettingsFactory.ConvertExtendedSettings(l_serialization)))
                {
                    // Assigned by key, so a key repeated across rows or tables keeps its last
                    // value instead of throwing as Add would.
                    l_extendedSettings[l_setting.Key] = l_setting.Value;
                }
            }
            return (l_template, l_extendedSettings);
        }

        public bool GetPrioritizeLocalAddressbooksHigherThanVDir(ATGuid userGuid)
        {
            // Reads the whole client template just to return this one flag.
            return ReadClientTemplate(userGuid).Addressbooks.PrioritizeLocalAddressbooksHigherThanVDir;
        }

        public CCRegistryTemplateTelephony GetTelephonyTemplateForUser(ATGuid userGuid)
        {
            var l_template = new CCRegistryTemplateTelephony();
            // Read places the template under the telephony root by set name and fills it from what
            // was stored for this user; fields with nothing stored keep their initial values, e.g.
            // ArchiveJournalInterval 7 in the tests.
            l_template.Read(new CCRegistryRootTelephony(), CCRegistryTemplateTelephony.Constants.RegistrySetName, userGuid, CCRegistryTemplateTelephony.Constants.Category);
            return l_template;
        }

        public CCRegistryTemplateCollaboration GetCollaborationTemplateForUser(ATGuid userGuid)
        {
            var l_template = new CCRegistryTemplateCollaboration();
            l_template.Read(new CCRegistryRootCollaboration(), CCRegistryTemplateCollaboration.Constants.RegistrySetName, userGuid, CCRegistryTemplateCollaboration.Constants.Category);
            return l_template;
        }

        /// <summary>
        /// Static because it needs neither the directory nor the licence service, only the
        /// registry.
        /// </summary>
        private static CCRegistryTemplateClient ReadClientTemplate(ATGuid a_userGuid)
        {
            var l_template = new CCRegistryTemplateClient();
            l_template.Read(new CCRegistryRootClient(), CCRegistryTemplateClient.Constants.RegistrySetName, a_userGuid, CCRegistryTemplateClient.Constants.Category);
            return l_template;
        }

        #endregion

        /// <summary>Stores the defaults of a new ClientConfigSettings for each user, then reports the users.</summary>
        public void ResetUserClientConfigToDefault(List<ATGuid> aUserGuids, Action<IEnumerable<ATGuid>> aUserGuidsDone)
        {
            // Each user gets a fresh ClientConfigSettings, whose values at construction serve as
            // the defaults, and Save writes every unit over what was stored before.
            foreach (ATGuid l_userGuid in aUserGuids)
            {
                new ClientConfigSettings(l_userGuid).Save();
            }
            // The callback receives the same list instance after all saves, and a null callback is
            // skipped; an exception from a save ends the loop before the callback runs.
            aUserGuidsDone?.Invoke(aUserGuids);
        }

        /// <summary>
        /// The cast value 15 is passed to the licence service unchanged.
        /// </summary>
        public List<ATFeature> GetLicense(ATGuid a_userGuid, ATUserIncludeFlag a_userIncludeFlag = (ATUserIncludeFlag)15)
        {
            return m_licenseService.GetFeatures(a_userGuid, a_userIncludeFlag);
        }

        /// <summary>The user's licensed features, then the integration type of the user's telephony template.</summary>
        public Tuple<List<ATFeature>, ATTemplateIntegrationTypes, ATTemplateIntegrationTypes, ATTemplateIntegrationTypes, ATTemplateIntegrationTypes> GetWorkplace(ATGuid a_userGuid)
        {
            // Read once and placed in all four integration-type slots of the tuple, so those four
            // are always equal.
            ATTemplateIntegrationTypes l_integrationType = GetTelephonyTemplateForUser(a_userGuid).IntegrationType;
            return Tuple.Create(GetLicense(a_userGuid), l_integrationType, l_integrationType, l_integrationType, l_integrationType);
        }

        /// <summary>The version of the module's assembly, as its build file sets it.</summary>
        public string GetCurrentServerVersion()
        {
            // Takes the version of the assembly that holds the manager, not of the calling host.
            return typeof(ATCCSrvManager).Assembly.GetName().Version.ToString();
        }
    }
}
