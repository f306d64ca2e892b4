/*
 * Declares the client-configuration manager contract. It has two section-change events, Fire
 * methods that signal changes scoped to a user, branch, config group or everyone, and per-user
 * lookups of templates, licenses, workplace data and the server version.
 */
using CALBEREL.Atlas.License;
using CALBEREL.Atlas.Settings;
using CALBEREL.Atlas.Template;
using CALBEREL.Atlas.User;
using System;
using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    public interface IATCCSrvManager
    {
        /// <summary>
        /// This event packs the guid and section type into one tuple argument; the web-client event
        /// uses ATCCSectionChangedForWebClientsEventArgs instead.
        /// </summary>
        event EventHandler<ATEventArg<(ATGuid, CCServerSectionType)>> OnSectionChanged;
        event EventHandler<ATCCSectionChangedForWebClientsEventArgs> OnSectionChangedForWebClients;

        void FireOnSectionChangedUser(ATGuid aUserGuid, CCServerSectionType aServerSections);
        void FireOnSectionChangedBranch(ATGuid aBranchGuid, CCServerSectionType aServerSections);

        void FireOnSectionChangedConfigGroup(ATGuid aConfigGroupGuid, CCServerSectionType aServerSections);
        void FireOnSectionChanged(CCServerSectionType aServerSections);
        bool GetPrioritizeLocalAddressbooksHigherThanVDir(ATGuid userGuid);

        CCRegistryTemplateTelephony GetTelephonyTemplateForUser(ATGuid userGuid);
        CCRegistryTemplateCollaboration GetCollaborationTemplateForUser(ATGuid userGuid);

        string GetCurrentServerVersion();

        (CCRegistryTemplateClient clientTemplate, IReadOnlyDictionary<string, string> extendedSettings) GetClientTemplateForUser(ATGuid userGuid);

        /// <summary>
        /// Completion is reported by calling aUserGuidsDone with a sequence of guids, not through a
        /// return value.
        /// </summary>
        void ResetUserClientConfigToDefault(List<ATGuid> aUserGuids, Action<IEnumerable<ATGuid>> aUserGuidsDone);

        Tuple<List<ATFeature>, ATTemplateIntegrationTypes, ATTemplateIntegrationTypes, ATTemplateIntegrationTypes, ATTemplateIntegrationTypes> GetWorkplace(ATGuid a_userGuid);

        List<ATFeature> GetLicense(ATGuid a_userGuid, ATUserIncludeFlag a_userIncludeFlag = (ATUserIncludeFlag)15);
    }
}
