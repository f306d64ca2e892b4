/*
 * Checks the manager against the stub directory, licence service and in-memory registry. The tests
 * cover which users each fire reaches and what the web-client event carries, and that lookups
 * return what was written for a user and initial values for anyone else. They also cover that a
 * reset overwrites stored settings and calls back, and what the licence and workplace calls
 * return. The constructor puts user1 in both the branch and the group, user2 only in the branch
 * and user3 only in the group, so each scope reaches a different pair.
 */
using CALBEREL.Atlas.License;
using CALBEREL.Atlas.Template;
using CALBEREL.Atlas.User;
using CALBEREL.Atlas.Visualization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace CALBEREL.Atlas.ClientConfig.Tests
{
    public class ATCCSrvManagerTests
    {
        /// <summary>
        /// The registry store is static for the process, so fresh guids per test instance keep one
        /// test's stored values out of another's.
        /// </summary>
        private readonly ATGuid m_user1 = NewGuid(), m_user2 = NewGuid(), m_user3 = NewGuid();
        private readonly ATGuid m_branch = NewGuid(), m_group = NewGuid();
        private readonly ATCCSrvManager m_manager;

        public ATCCSrvManagerTests()
        {
            var directory = new ATUserDirectory();
            directory.AddUser(m_user1, m_branch, m_group);
            // user2's group and user3's branch are fresh guids that match nothing else.
            directory.AddUser(m_user2, m_branch, NewGuid());
            directory.AddUser(m_user3, NewGuid(), m_group);
            m_manager = new ATCCSrvManager(directory, new ATLicenseService());
        }

        private static ATGuid NewGuid() => new ATGuid(Guid.NewGuid());

        [Fact]
        public void Fire_RaisesPerAffectedUserAndOnceForWebClients()
        {
            var changed = new List<(ATGuid, CCServerSectionType)>();
            var web = new List<ATCCSectionChangedForWebClientsEventArgs>();
            m_manager.OnSectionChanged += (s, e) => changed.Add(e.Value);
            m_manager.OnSectionChangedForWebClients += (s, e) => web.Add(e);

            m_manager.FireOnSectionChangedBranch(m_branch, CCServerSectionType.Client);
            // The branch fire reaches user1 and user2 in the order they were added; the web event
            // lists both and leaves the all-users field at None.
            Assert.Equal(new[] { (m_user1, CCServerSectionType.Client), (m_user2, CCServerSectionType.Client) }, changed);
            Assert.Equal(2, web.Single().AffectedUsers.Count);
            Assert.Equal(CCServerSectionType.Client, web.Single().AffectedUsers[m_user2]);
            Assert.Equal(CCServerSectionType.None, web.Single().ChangedSectionsForAllUsers);

            changed.Clear(); web.Clear();
            // The group fire reaches user1 and user3, and the combined flags arrive unchanged for
            // each of them.
            m_manager.FireOnSectionChangedConfigGroup(m_group, CCServerSectionType.IM | CCServerSectionType.Telephony);
            Assert.Equal(new[] { m_user1, m_user3 }, changed.Select(c => c.Item1));
            Assert.Equal(CCServerSectionType.IM | CCServerSectionType.Telephony, web.Single().AffectedUsers[m_user3]);

            changed.Clear(); web.Clear();
            m_manager.FireOnSectionChangedUser(m_user2, CCServerSectionType.Telephony);
            Assert.Equal(new[] { (m_user2, CCServerSectionType.Telephony) }, changed);
            // A single-user fire still raises the web event, with exactly one entry.
            Assert.Single(web.Single().AffectedUsers);

            changed.Clear(); web.Clear();
            // The all-users fire reports the flag and leaves AffectedUsers empty, while each user
            // still gets OnSectionChanged.
            m_manager.FireOnSectionChanged(CCServerSectionType.Collaboration);
            Assert.Equal(new[] { m_user1, m_user2, m_user3 }, changed.Select(c => c.Item1));
            Assert.Equal(CCServerSectionType.Collaboration, web.Single().ChangedSectionsForAllUsers);
            Assert.Empty(web.Single().AffectedUsers);
        }

        [Fact]
        public void Lookups_GiveWhatWasWrittenForTheUser_AndDefaultsForAnother()
        {
            // A one-table DataSet with Key and Value columns, the shape that the flattening of
            // extended settings reads; its XML with schema is stored as the serialization.
            var extended = new DataSet();
            extended.Tables.Add("Settings").Columns.Add("Key");
            extended.Tables[0].Columns.Add("Value");
            extended.Tables[0].Rows.Add("Foo/Bar", "on");
            var client = new CCRegistryTemplateClient();
            // Read comes first because it sets the path that Write stores under; Write throws
            // without it.
            client.Read(new CCRegistryRootClient(), CCRegistryTemplateClient.Constants.RegistrySetName, m_user1, CCRegistryTemplateClient.Constants.Category);
            client.Addressbooks.PrioritizeLocalAddressbooksHigherThanVDir = false;
            client.Misc.ExtendedSettingsSerialization = ATExtendedSettingsFactory.ConvertExtendedSettings(extended);
            client.Write(m_user1);
            var telephony = new CCRegistryTemplateTelephony();
            telephony.Read(new CCRegistryRootTelephony(), CCRegistryTemplateTelephony.Constants.RegistrySetName, m_user1, CCRegistryTemplateTelephony.Constants.Category);
            telephony.ArchiveJournalInterval = 20;
            telephony.Write(m_user1);
            var collaboration = new CCRegistryTemplateCollaboration();
            collaboration.Read(new CCRegistryRootCollaboration(), CCRegistryTemplateCollaboration.Constants.RegistrySetName, m_user1, CCRegistryTemplateCollaboration.Constants.Category);
            collaboration.MaxBandwidth = 5;
            collaboration.Write(m_user1);

            // Each lookup below builds its own template and reads back what was just written for
            // user1.
            var (clientTemplate, extendedSettings) = m_manager.GetClientTemplateForUser(m_user1);
            Assert.False(clientTemplate.Addressbooks.PrioritizeLocalAddressbooksHigherThanVDir);
            Assert.Equal("on", extendedSettings["Foo/Bar"]);
            Assert.False(m_manager.GetPrioritizeLocalAddressbooksHigherThanVDir(m_user1));
            Assert.Equal(20, m_manager.GetTelephonyTemplateForUser(m_user1).ArchiveJournalInterval);
            Assert.Equal(5, m_manager.GetCollaborationTemplateForUser(m_user1).MaxBandwidth);

            // Nothing was stored for user2, so each field keeps its value from construction: no
            // extended settings, the flag true, interval 7 and bandwidth 8388608.
            Assert.Empty(m_manager.GetClientTemplateForUser(m_user2).extendedSettings);
            Assert.True(m_manager.GetPrioritizeLocalAddressbooksHigherThanVDir(m_user2));
            Assert.Equal(7, m_manager.GetTelephonyTemplateForUser(m_user2).ArchiveJournalInterval);
            Assert.Equal(8388608, m_manager.GetCollaborationTemplateForUser(m_user2).MaxBandwidth);
        }

        [Fact]
        public void Reset_StoresDefaultsAndCallsBackWithTheUsers()
        {
            // Stores a non-default AutoStart so the reset has something to overwrite.
            var changed = new ClientConfigSettings(m_user1);
            changed.Commander.AutoStart = true;
            changed.Save();

            IEnumerable<ATGuid> done = null;
            // The callback captures the list it receives, so the assertion can check both users in
            // order.
            m_manager.ResetUserClientConfigToDefault(new List<ATGuid> { m_user1, m_user2 }, users => done = users);

            Assert.Equal(new[] { m_user1, m_user2 }, done);
            var read = new ClientConfigSettings(m_user1);
            // Set to true before Read, so only a stored false can pass the assertion; this proves
            // the reset wrote the default rather than storing nothing.
            read.Commander.AutoStart = true;
            read.Read();
            Assert.False(read.Commander.AutoStart);
        }

        [Fact]
        public void LicenceIsRefused_AndWorkplaceCarriesTheTelephonyIntegrationType()
        {
            var telephony = new CCRegistryTemplateTelephony();
            telephony.Read(new CCRegistryRootTelephony(), CCRegistryTemplateTelephony.Constants.RegistrySetName, m_user1, CCRegistryTemplateTelephony.Constants.Category);
            // An integration type outside the named values round-trips through the store, showing
            // that the workplace uses the stored value.
            telephony.IntegrationType = (ATTemplateIntegrationTypes)3;
            telephony.Write(m_user1);

            // The stub licence service always returns an empty list.
            Assert.Empty(m_manager.GetLicense(m_user1));
            var workplace = m_manager.GetWorkplace(m_user1);
            Assert.Empty(workplace.Item1);
            Assert.All(new[] { workplace.Item2, workplace.Item3, workplace.Item4, workplace.Item5 }, t => Assert.Equal((ATTemplateIntegrationTypes)3, t));
            // user2 has nothing stored, so the template's initial integration type, SIP, comes
            // back.
            Assert.Equal(ATTemplateIntegrationTypes.SIP, m_manager.GetWorkplace(m_user2).Item2);
        }

        [Fact]
        public void ServerVersion_IsTheModuleVersionFromTheBuildFile()
        {
            Assert.Equal("1.0.0.0", m_manager.GetCurrentServerVersion());
        }
    }
}
