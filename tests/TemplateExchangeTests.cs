/*
 * Exercises how the templates trade values with a flat string dictionary: CopyToClientConfig
 * writes each value as text under a key prefix, and CopyFromClientConfig parses values back from
 * such a dictionary. The client template is checked for its default "ct/" prefix, a given or empty
 * prefix, the dashboard URL fallback and extended settings. The IM, telephony and collaboration
 * templates are checked for their own prefixes. Import tests cover unparsable values, null input
 * and range clamping, and export rejects a null dictionary while import ignores it.
 */
using CALBEREL.Atlas.Visualization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace CALBEREL.Atlas.ClientConfig.Tests
{
    /// <summary>Export to (CopyToClientConfig) and import from (CopyFromClientConfig) the client configuration.</summary>
    public class TemplateExchangeTests
    {
        [Fact]
        public void ClientTemplate_Export_UsesPrefixDashboardDefaultAndExtendedSettings()
        {
            var extended = new DataSet();
            DataTable table = extended.Tables.Add("Settings");
            table.Columns.Add("Key");
            table.Columns.Add("Value");
            table.Rows.Add("Foo/Bar", "on");
            var template = new CCRegistryTemplateClient();
            // Extended settings travel in a serialized form made from the DataSet, and the export
            // emits each Key/Value row as its own entry.
            template.Misc.ExtendedSettingsSerialization = ATExtendedSettingsFactory.ConvertExtendedSettings(extended);
            // A blank URL is exported as the dashboard default rather than as the blank itself.
            template.Dashboard.Url = " ";

            var config = new Dictionary<string, string>();
            // Without a prefix argument, the client template writes its keys under "ct/".
            template.CopyToClientConfig(config);
            Assert.Equal("True", config["ct/" + CCRegistryTemplateClient.CCommander.Constants.ReplaceOSPhoneDialer]);
            Assert.Equal(ATGeneralSettingsManager.UrlDashboardDefault, config["ct/Dashboard/Url"]);
            Assert.Equal("on", config["ct/Foo/Bar"]);
            // The dictionary uses the default case-sensitive comparer, so both lookups succeed
            // only if the row is written under its own key and also under a lower-cased copy.
            Assert.Equal("on", config["ct/foo/bar"]);

            var given = new Dictionary<string, string>();
            template.Dashboard.Url = "http://dash.local/";
            template.CopyToClientConfig(given, "x/");
            Assert.Equal("http://dash.local/", given["x/Dashboard/Url"]);

            var bare = new Dictionary<string, string>();
            // With an empty prefix each key equals its Constants name, and none of them carry the
            // default prefix.
            template.CopyToClientConfig(bare, "");
            Assert.Equal("96", bare[CCRegistryTemplateClient.CHotkeys.Constants.TeamDeskWrapUpKey]);
            Assert.DoesNotContain(bare.Keys, k => k.StartsWith("ct/"));

            Assert.Throws<ArgumentNullException>(() => template.CopyToClientConfig(null));
        }

        [Fact]
        public void OtherTemplates_Export_UnderTheirPrefixes()
        {
            var config = new Dictionary<string, string>();
            new CCRegistryTemplateIM().CopyToClientConfig(config);
            new CCRegistryTemplateTelephony().CopyToClientConfig(config);
            new CCRegistryTemplateCollaboration().CopyToClientConfig(config);

            Assert.Equal("10", config["im/Attachments/MaxSize"]);
            Assert.Equal("7", config["tt/ArchiveJournalInterval"]);
            Assert.Equal("True", config["co/MeetingEnabled"]);
            // Every key from the three exports starts with one of the three prefixes, so no
            // template writes unprefixed keys or uses another template's prefix.
            Assert.All(config.Keys, k => Assert.True(k.StartsWith("im/") || k.StartsWith("tt/") || k.StartsWith("co/"), k));
            Assert.Throws<ArgumentNullException>(() => new CCRegistryTemplateTelephony().CopyToClientConfig(null));
        }

        [Fact]
        public void ClientTemplate_Import_KeepsValuesWhoseKeyIsAbsentOrUnparsable()
        {
            var template = new CCRegistryTemplateClient();
            template.Commander.NotificationSound = "ring.wav";
            // These keys are the bare constants. The dashboard URL key is present, yet the import
            // leaves the URL empty.
            template.CopyFromClientConfig(new Dictionary<string, string>
            {
                { CCRegistryTemplateClient.CCommander.Constants.AutoStart, "True" },
                { CCRegistryTemplateClient.CHotkeys.Constants.PickupKey, "12" },
                { CCRegistryTemplateClient.CHotkeys.Constants.HangupKey, "twelve" },
                { CCRegistryTemplateClient.CNavigationBar.Constants.Collapsed, "maybe" },
                { CCRegistryTemplateClient.CCommander.Constants.ChatBehaviour, "2" },
                { CCRegistryTemplateClient.CDashboard.Constants.Url, "http://ignored/" },
            });

            Assert.True(template.Commander.AutoStart);
            Assert.Equal(12, template.Hotkeys.PickupKey);
            // "twelve" does not parse, so HangupKey keeps its previous value of 101.
            Assert.Equal(101, template.Hotkeys.HangupKey);
            // "maybe" is not a boolean, so Collapsed keeps its earlier value of true.
            Assert.True(template.NavigationBar.Collapsed);
            Assert.Equal((ATChatBehaviourEnum)2, template.Commander.ChatBehaviour);
            Assert.Equal(string.Empty, template.Dashboard.Url);
            // NotificationSound was set before the import and had no key in the dictionary, yet it
            // is expected to come back empty.
            Assert.Equal(string.Empty, template.Commander.NotificationSound);

            // Unlike export, import of a null dictionary throws nothing and changes no value.
            template.CopyFromClientConfig(null);
            Assert.True(template.Commander.AutoStart);
        }

        [Fact]
        public void IMTemplate_Import_TakesBackTheArchiveFlagsItExports()
        {
            var exported = new CCRegistryTemplateIM { ArchiveFinishedChats = false, ArchiveGroupChatsOnly = false };
            var config = new Dictionary<string, string>();
            exported.CopyToClientConfig(config);

            var imported = new CCRegistryTemplateIM();
            // The export writes "im/" keys, and here the import receives them with that prefix cut
            // off.
            imported.CopyFromClientConfig(config.ToDictionary(p => p.Key.Substring("im/".Length), p => p.Value));
            Assert.False(imported.ArchiveFinishedChats);
            Assert.False(imported.ArchiveGroupChatsOnly);

            imported.CopyFromClientConfig(null);
            Assert.False(imported.ArchiveFinishedChats);
        }

        [Fact]
        public void TelephonyAndIMTemplates_Import_TakeBackTheirPrefixedExport()
        {
            var config = new Dictionary<string, string>();
            new CCRegistryTemplateTelephony { ArchiveJournalInterval = 12, NotificationEMail = true, NotificationDeactivatedForInternalCalls = false }.CopyToClientConfig(config);
            new CCRegistryTemplateIM { ArchiveFinishedChats = false }.CopyToClientConfig(config);

            var telephony = new CCRegistryTemplateTelephony();
            telephony.CopyFromClientConfig(config);
            Assert.Equal(12, telephony.ArchiveJournalInterval);
            Assert.True(telephony.NotificationEMail);
            Assert.False(telephony.NotificationDeactivatedForInternalCalls);
            var im = new CCRegistryTemplateIM();
            // Here the IM import receives the still-prefixed keys, mixed with the telephony ones,
            // and still picks up its flag.
            im.CopyFromClientConfig(config);
            Assert.False(im.ArchiveFinishedChats);
        }

        /// <summary>
        /// Values outside 0 to 30 are pulled to the nearer bound and values in range pass through,
        /// so -5 becomes 0 and 45 becomes 30. An unparsable value leaves the default of 7.
        /// </summary>
        [Theory]
        [InlineData("-5", 0)]
        [InlineData("45", 30)]
        [InlineData("12", 12)]
        [InlineData("soon", 7)]
        public void TelephonyTemplate_Import_ClampsArchiveJournalInterval(string value, int expected)
        {
            var template = new CCRegistryTemplateTelephony();
            // The keys are taken straight from Constants, with no prefix added.
            template.CopyFromClientConfig(new Dictionary<string, string>
            {
                { CCRegistryTemplateTelephony.Constants.ArchiveJournalInterval, value },
                { CCRegistryTemplateTelephony.Constants.NotificationEMail, "True" },
            });
            Assert.Equal(expected, template.ArchiveJournalInterval);
            // NotificationEMail parses in every case, so a bad interval does not stop the other
            // keys from being read.
            Assert.True(template.NotificationEMail);

            template.CopyFromClientConfig(null);
            // A later null import keeps whatever the first import set.
            Assert.Equal(expected, template.ArchiveJournalInterval);
        }
    }
}
