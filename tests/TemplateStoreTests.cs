/*
 * Round-trips each template type through the registry store. A template is read from a root object
 * under a name, owner id and category, changed, and written with Write(owner). A fresh instance
 * read with the same arguments must show the changes, while one read for a new owner shows only
 * defaults. The telephony test also writes raw string fields through the base Write to see how
 * text that fails to parse comes back, and the collaboration test shows that its TURN server
 * settings are not kept.
 */
using CALBEREL.Atlas.Registry;
using CALBEREL.Atlas.Template;
using System;
using Xunit;

namespace CALBEREL.Atlas.ClientConfig.Tests
{
    public class TemplateStoreTests
    {
        /// <summary>
        /// Each call yields a new random id, so an owner has nothing stored until a test writes for
        /// it. The same helper also supplies the gateway and TURN ids.
        /// </summary>
        private static ATGuid NewOwner() => new ATGuid(Guid.NewGuid());

        [Fact]
        public void ClientTemplate_WrittenForOwner_ReadsBackForThatOwnerOnly()
        {
            ATGuid owner = NewOwner();
            var written = new CCRegistryTemplateClient();
            // The fresh instance is read before any change is made, which binds it to root, name,
            // owner and category, so Write then takes only the owner.
            written.Read(new CCRegistryRootClient(), "Tmpl", owner, "cat");
            written.Commander.AutoStart = true;
            written.Commander.ChatBehaviour = (ATChatBehaviourEnum)3;
            written.Dashboard.Url = "http://dash.local/";
            written.SettingPages.FaxVisible = false;
            written.Teamview.Active = false;
            written.Hotkeys.TeamDeskWrapUpKey = 42;
            written.Write(owner);

            var read = new CCRegistryTemplateClient();
            // A separate instance with the same Read arguments is how the test sees what was
            // actually stored.
            read.Read(new CCRegistryRootClient(), "Tmpl", owner, "cat");
            Assert.True(read.Commander.AutoStart);
            Assert.Equal((ATChatBehaviourEnum)3, read.Commander.ChatBehaviour);
            Assert.Equal("http://dash.local/", read.Dashboard.Url);
            Assert.False(read.SettingPages.FaxVisible);
            Assert.False(read.Teamview.Active);
            Assert.Equal(42, read.Hotkeys.TeamDeskWrapUpKey);

            // Another owner reads the defaults; wrap-up does not share the available/not available key.
            var other = new CCRegistryTemplateClient();
            other.Read(new CCRegistryRootClient(), "Tmpl", NewOwner(), "cat");
            Assert.False(other.Commander.AutoStart);
            Assert.Equal(ATChatBehaviourEnum.InheritFromAdministration, other.Commander.ChatBehaviour);
            Assert.Equal(string.Empty, other.Dashboard.Url);
            Assert.Equal(96, other.Hotkeys.TeamDeskWrapUpKey);
            Assert.Equal(95, other.Hotkeys.TeamDeskAvailableNotAvailableKey);
        }

        [Fact]
        public void TelephonyTemplate_StringUnitsParseBack_AndBadGatewayGivesEmptyGuid()
        {
            ATGuid owner = NewOwner(), gateway = NewOwner(), turn = NewOwner();
            var written = new CCRegistryTemplateTelephony();
            written.Read(new CCRegistryRootTelephony(), "T", owner, "cat");
            // These typed values must come back equal after the round trip, though the raw fields
            // used below hold them as text.
            written.ConferencingSIPGateway = gateway;
            written.IntegrationType = (ATTemplateIntegrationTypes)4;
            written.TurnServerEnabled = true;
            written.TurnServer = turn;
            written.ArchiveJournalInterval = 12;
            written.Write(owner);

            var read = new CCRegistryTemplateTelephony();
            read.Read(new CCRegistryRootTelephony(), "T", owner, "cat");
            Assert.Equal(gateway, read.ConferencingSIPGateway);
            Assert.Equal((ATTemplateIntegrationTypes)4, read.IntegrationType);
            Assert.True(read.TurnServerEnabled);
            Assert.Equal(turn, read.TurnServer);
            Assert.Equal(12, read.ArchiveJournalInterval);

            var other = new CCRegistryTemplateTelephony();
            other.Read(new CCRegistryRootTelephony(), "T", NewOwner(), "cat");
            // An owner with nothing stored gets 7 and SIP as defaults.
            Assert.Equal(7, other.ArchiveJournalInterval);
            Assert.Equal(ATTemplateIntegrationTypes.SIP, other.IntegrationType);

            // Stored strings that do not parse: the base Write stores the raw fields as they are.
            read.m_ConferencingSIPGateway = "not a guid";
            read.m_IntegrationType = "NoSuchType";
            read.m_turnServer = "";
            ((ATRegistrySetArray)read).Write(owner);
            var bad = new CCRegistryTemplateTelephony();
            bad.Read(new CCRegistryRootTelephony(), "T", owner, "cat");
            // A stored string that is not a guid reads back as ATGuid.Empty rather than throwing.
            Assert.Equal(ATGuid.Empty, bad.ConferencingSIPGateway);
            // An enum name that matches no member falls back to SIP, the same value an owner with
            // nothing stored gets.
            Assert.Equal(ATTemplateIntegrationTypes.SIP, bad.IntegrationType);
            // The emptied TURN field likewise reads back as ATGuid.Empty.
            Assert.Equal(ATGuid.Empty, bad.TurnServer);
        }

        [Fact]
        public void IMTemplate_WrittenForOwner_ReadsBackForThatOwnerOnly()
        {
            ATGuid owner = NewOwner();
            var written = new CCRegistryTemplateIM();
            written.Read(new CCRegistryRootIM(), "I", owner, "cat");
            written.ArchiveFinishedChats = false;
            written.AttachmentsMaxSize = 25;
            written.Write(owner);

            var read = new CCRegistryTemplateIM();
            read.Read(new CCRegistryRootIM(), "I", owner, "cat");
            Assert.False(read.ArchiveFinishedChats);
            Assert.Equal(25, read.AttachmentsMaxSize);

            var other = new CCRegistryTemplateIM();
            other.Read(new CCRegistryRootIM(), "I", NewOwner(), "cat");
            Assert.True(other.ArchiveFinishedChats);
            Assert.Equal(10, other.AttachmentsMaxSize);
        }

        [Fact]
        public void CollaborationTemplate_WrittenForOwner_ReadsBackButNeverKeepsTurnServer()
        {
            ATGuid owner = NewOwner();
            var written = new CCRegistryTemplateCollaboration();
            written.Read(new CCRegistryRootCollaboration(), "C", owner, "cat");
            written.MaxBandwidth = 1000;
            written.MeetingEnabled = false;
            written.TurnServerEnabled = true;
            // The TURN settings are set and written, but the read below expects false and
            // ATGuid.Empty.
            written.TurnServer = NewOwner();
            written.Write(owner);

            var read = new CCRegistryTemplateCollaboration();
            read.Read(new CCRegistryRootCollaboration(), "C", owner, "cat");
            Assert.Equal(1000, read.MaxBandwidth);
            Assert.False(read.MeetingEnabled);
            Assert.False(read.TurnServerEnabled);
            Assert.Equal(ATGuid.Empty, read.TurnServer);

            var other = new CCRegistryTemplateCollaboration();
            other.Read(new CCRegistryRootCollaboration(), "C", NewOwner(), "cat");
            // An owner with nothing stored gets these defaults.
            Assert.Equal(8388608, other.MaxBandwidth);
            Assert.True(other.MeetingEnabled);
        }
    }
}
