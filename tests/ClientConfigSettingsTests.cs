/*
 * Checks that ClientConfigSettings, built for one user id, starts out with defaults, keeps changed
 * values through Save, and gives them back to a new instance for the same user only after Read. An
 * instance for a second user reads only the defaults. Further tests cover the dashboard URL setter
 * and texts served from the hotkey table and the module resources.
 */
using System;
using System.Data;
using System.Windows.Input;
using Xunit;

namespace CALBEREL.Atlas.ClientConfig.Tests
{
    public class ClientConfigSettingsTests
    {
        [Fact]
        public void Settings_SavedForUser_ReadBackForThatUserOnly()
        {
            // A fresh random id per run means no earlier Save can have left values for this user.
            var user = new ATGuid(Guid.NewGuid());
            var settings = new ClientConfigSettings(user);
            // Before any Read or Save, the constructor alone supplies these defaults.
            Assert.Equal(9, settings.Commander.ChatBehaviour);
            Assert.Equal(Key.F11, settings.Hotkeys.BringToFront.Key);
            Assert.Null(settings.Misc.ExtendedSettings);

            settings.SettingPages.Fax.Visible = false;
            settings.Commander.ChatBehaviour = 2;
            settings.Hotkeys.BringToFront.Key = Key.A;
            settings.Hotkeys.BringToFront.Modifiers = ModifierKeys.Control | ModifierKeys.Shift;
            settings.Dashboard.Url = "http://dash.local/board";
            // Extended settings are a whole DataSet, and the later assertion looks the value up by
            // table name and column name, so both must survive the round trip.
            var extended = new DataSet();
            extended.Tables.Add("Settings").Columns.Add("Key");
            extended.Tables[0].Columns.Add("Value");
            extended.Tables[0].Rows.Add("Foo", "Bar");
            settings.Misc.ExtendedSettings = extended;
            settings.Save();

            var read = new ClientConfigSettings(user);
            // Construction alone gives defaults, so Read is what brings in the saved values.
            read.Read();
            Assert.False(read.SettingPages.Fax.Visible);
            // Sms was never changed, so it keeps its default of visible.
            Assert.True(read.SettingPages.Sms.Visible);
            Assert.Equal(2, read.Commander.ChatBehaviour);
            Assert.Equal(Key.A, read.Hotkeys.BringToFront.Key);
            Assert.Equal(ModifierKeys.Control | ModifierKeys.Shift, read.Hotkeys.BringToFront.Modifiers);
            Assert.Equal("http://dash.local/board", read.Dashboard.Url);
            Assert.Equal("Bar", read.Misc.ExtendedSettings.Tables["Settings"].Rows[0]["Value"]);

            var other = new ClientConfigSettings(new ATGuid(Guid.NewGuid()));
            other.Read();
            Assert.True(other.SettingPages.Fax.Visible);
            Assert.Equal(Key.F11, other.Hotkeys.BringToFront.Key);
            Assert.Equal(string.Empty, other.Dashboard.Url);
            Assert.Null(other.Misc.ExtendedSettings);
        }

        [Fact]
        public void DashboardUrl_KeepsOnlyAbsoluteAddresses()
        {
            var dashboard = new ClientConfigSettings.SettingsDashboard { Url = "http://dash.local" };
            // An absolute address comes back with a trailing slash added.
            Assert.Equal("http://dash.local/", dashboard.Url);
            dashboard.Url = "relative/board";
            // A relative address is not kept, and the setter leaves the URL empty.
            Assert.Equal(string.Empty, dashboard.Url);
        }

        [Fact]
        public void Texts_ComeFromTheModuleResources()
        {
            Assert.Equal("Space", ClientConfigSettings.AvailableHotkeys[Key.Space]);
            Assert.Equal("The client configuration cannot be read.", ResX.Ids_CannotReadConfigObj.ToString());
            Assert.Equal("Client Configuration", ResX.Ids_ModuleDisplayName);
        }
    }
}
