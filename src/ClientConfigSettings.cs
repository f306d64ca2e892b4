/*
 * Holds one user's client configuration as a tree of nested settings objects under an
 * ATUserSettings root identified by a guid. The root constructor creates every section, and each
 * section constructor sets its own defaults, so a new instance has no null section objects. Leaf
 * properties carry the ATUserSettingsUnit attribute, some with a boolean argument and some
 * without. Container properties such as Hotkeys and SettingPages carry none and only group their
 * children. A static table supplies the label text for the keys a hotkey may be bound to.
 */
using CALBEREL.Atlas.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// The root path here is a literal equal to ATCCSrvDefines.Template.Client.RootPath rather than
    /// a reference to it, so editing one leaves the other unchanged.
    /// </summary>
    [Serializable]
    [ATUserSettingsRootPath("ClientConfig/CFG/General")]
    public class ClientConfigSettings : ATUserSettings
    {
        /// <summary>
        /// The guid goes unchanged to the base constructor. All ten sections are then created here,
        /// because their setters are private and nothing else in this class assigns them.
        /// </summary>
        public ClientConfigSettings(ATGuid guid)
            : base(guid)
        {
            this.Addressbooks = new SettingsAddressbooks();
            this.Commander = new SettingsCommander();
            this.Conversations = new SettingsConversations();
            this.Dashboard = new SettingsDashboard();
            this.Hotkeys = new SettingsHotkeys();
            this.Misc = new SettingsMisc();
            this.Mobile = new SettingsMobile();
            this.NavigationBar = new SettingsNavigationBar();
            this.SettingPages = new SettingsSettingPages();
            this.Teamview = new SettingsTeamview();
        }

        #region Static Properties

        /// <summary>
        /// A new dictionary is built on every read, so a caller can change its copy without
        /// affecting later reads. The Space label is looked up again through ResX each time, while
        /// digits and letters map to their own character, for example Key.D7 to "7". Key.None maps
        /// to the empty string.
        /// </summary>
        public static Dictionary<Key, string> AvailableHotkeys
        {
            get
            {
                // Each OEM label puts the German keycap characters before the "•" and the American
                // ones after it, padded with spaces so the bullets line up. For example, Oem3
                // reads "Ö" for German and "` ~" for American.
                return new Dictionary<Key, string>()
                {
                    { Key.None, string.Empty },

                    // Space
                    { Key.Space, ResX.Ids_KeysSpace },

                    // Function keys
                    { Key.F1, "F1" },
                    { Key.F2, "F2" },
                    { Key.F3, "F3" },
                    { Key.F4, "F4" },
                    { Key.F5, "F5" },
                    { Key.F6, "F6" },
                    { Key.F7, "F7" },
                    { Key.F8, "F8" },
                    { Key.F9, "F9" },
                    { Key.F10, "F10" },
                    { Key.F11, "F11" },
                    { Key.F12, "F12" },

                    // Number keys
                    { Key.D0, "0" },
                    { Key.D1, "1" },
                    { Key.D2, "2" },
                    { Key.D3, "3" },
                    { Key.D4, "4" },
                    { Key.D5, "5" },
                    { Key.D6, "6" },
                    { Key.D7, "7" },
                    { Key.D8, "8" },
                    { Key.D9, "9" },

                    // Alphabet
                    { Key.A, "A" },
                    { Key.B, "B" },
                    { Key.C, "C" },
                    { Key.D, "D" },
                    { Key.E, "E" },
                    { Key.F, "F" },
                    { Key.G, "G" },
                    { Key.H, "H" },
                    { Key.I, "I" },
                    { Key.J, "J" },
                    { Key.K, "K" },
                    { Key.L, "L" },
                    { Key.M, "M" },
                    { Key.N, "N" },
                    { Key.O, "O" },
                    { Key.P, "P" },
                    { Key.Q, "Q" },
                    { Key.R, "R" },
                    { Key.S, "S" },
                    { Key.T, "T" },
                    { Key.U, "U" },
                    { Key.V, "V" },
                    { Key.W, "W" },
                    { Key.X, "X" },
                    { Key.Y, "Y" },
                    { Key.Z, "Z" },

                    // OEM keys

                    // American: = +
                    { Key.OemPlus, "+" },

                    // American: - _
                    { Key.OemMinus, "-" },

                    // American: , <
                    // German: , ;
                    { Key.OemComma, "," },

                    // American: . >
                    // German: . :
                    { Key.OemPeriod, "." },

                    // American: \ |
                    // German: ^ °
                    { Key.Oem5, "^ °   • \\ |" },

                    // American: [ {
                    // German: ß \ ?
                    { Key.Oem4, "ß \\ ? • [ {" },

                    // American: ] }
                    // German: ´ `
                    { Key.Oem6, "´ `   • ] }" },

                    // American: ` ~
                    // German: Ö
                    { Key.Oem3, "Ö     • ` ~" },

                    // American: ' "
                    // German: Ä
                    { Key.Oem7, "Ä     • ' \"" },

                    // American: ; :
                    // German: Ü, ü
                    { Key.Oem1, "Ü     • ; :" },

                    // American: / ?
                    // German: # ' 
                    { Key.Oem2, "# '   • / ?" },

                    // American: no match
                    // German: < > |
                    { Key.Oem102, "< > | • < > • \\" }
                };
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every section setter is private, so the object graph stays the one built in the
        /// constructor; callers change values inside a section and never replace the section
        /// itself.
        /// </summary>
        public SettingsAddressbooks Addressbooks { get; private set; }
        public SettingsCommander Commander { get; private set; }
        public SettingsConversations Conversations { get; private set; }
        public SettingsDashboard Dashboard { get; private set; }
        public SettingsHotkeys Hotkeys { get; private set; }
        public SettingsMisc Misc { get; private set; }
        public SettingsMobile Mobile { get; private set; }
        public SettingsNavigationBar NavigationBar { get; private set; }
        public SettingsSettingPages SettingPages { get; private set; }
        public SettingsTeamview Teamview { get; private set; }

        #endregion

        #region Internal Classes
        public class SettingsAddressbooks
        {
            /// <summary>
            /// All three address book flags start true.
            /// </summary>
            public SettingsAddressbooks()
            {
                // Addressbooks
                ConnectToNotesDefaultContactsFolder = true;
                ConnectToOutlookDefaultContactsFolder = true;
                PrioritizeLocalAddressbooksHigherThanVDir = true;
            }

            #region Properties

            /// <summary>
            /// The two folder-connection flags are the only units in this class whose attribute
            /// argument is true; the prioritization flag below is marked false.
            /// </summary>
            [ATUserSettingsUnit(true)]
            public bool ConnectToNotesDefaultContactsFolder { get; set; }
            [ATUserSettingsUnit(true)]
            public bool ConnectToOutlookDefaultContactsFolder { get; set; }
            [ATUserSettingsUnit(false)]
            public bool PrioritizeLocalAddressbooksHigherThanVDir { get; set; }

            #endregion
        }

        /// <summary>
        /// Commander defaults. ChatBehaviour starts at InheritFromAdministration and NotificationSound
        /// starts empty rather than null.
        /// </summary>
        public class SettingsCommander
        {
            /// <summary>
            /// Available, BringToFrontOnPhoneCall, ReplaceOSPhoneDialer and ShowToastOnPhoneCall
            /// start true; both auto-start flags start false.
            /// </summary>
            public SettingsCommander()
            {
                // Commander
                AutoStart = false;
                AutoStartAndQuitWithGroupwareClient = false;
                Available = true;
                BringToFrontOnPhoneCall = true;
                ReplaceOSPhoneDialer = true;
                ShowToastOnPhoneCall = true;
                // The enum is stored as a raw int, so the property accepts any integer and readers
                // must cast it back to ATChatBehaviourEnum themselves.
                ChatBehaviour = (int)ATChatBehaviourEnum.InheritFromAdministration;
                NotificationSound = string.Empty;
            }

            #region Properties

            [ATUserSettingsUnit(false)]
            public bool AutoStart { get; set; }

            [ATUserSettingsUnit(false)]
            public bool AutoStartAndQuitWithGroupwareClient { get; set; }

            [ATUserSettingsUnit(false)]
            public bool Available { get; set; }

            [ATUserSettingsUnit(false)]
            public bool BringToFrontOnPhoneCall { get; set; }

            [ATUserSettingsUnit(false)]
            public bool ReplaceOSPhoneDialer { get; set; }

            [ATUserSettingsUnit(false)]
            public bool ShowToastOnPhoneCall { get; set; }

            [ATUserSettingsUnit(false)]
            public int ChatBehaviour { get; set; }

            [ATUserSettingsUnit(false)]
            public string NotificationSound { get; set; }

            #endregion
        }

        /// <summary>
        /// PopOut is the only conversation setting and starts false.
        /// </summary>
        public class SettingsConversations
        {
            public SettingsConversations()
            {
                PopOut = false;
            }

            #region Properties

            [ATUserSettingsUnit(false)]
            public bool PopOut { get; set; }

            #endregion
        }

        public class SettingsDashboard
        {
            /// <summary>
            /// Backing field for Url. After construction it is never null, because the setter turns
            /// null and invalid input into the empty string.
            /// </summary>
            private string url;

            public SettingsDashboard()
            {
                this.AutoActivateInContactCard = false;
                this.AutoActivateInConversations = false;
                this.Available = true;
                this.ShowBeforePickup = true;
                // Assigning through the property rather than the field runs the normalization
                // below, so url starts as the empty string, not null.
                this.Url = null;
            }

            #region Properties

            [ATUserSettingsUnit(false)]
            public bool AutoActivateInContactCard { get; set; }

            [ATUserSettingsUnit(false)]
            public bool AutoActivateInConversations { get; set; }

            [ATUserSettingsUnit(false)]
            public bool Available { get; set; }

            [ATUserSettingsUnit(false)]
            public bool ShowBeforePickup { get; set; }

            /// <summary>
            /// Unlike the boolean units in this class, Url's attribute has no argument.
            /// </summary>
            [ATUserSettingsUnit]
            public string Url
            {
                get { return this.url; }
                set
                {
                    // A null value is stored as empty before any parsing is attempted.
                    if (value == null)
                    {
                        this.url = string.Empty;
                        return;
                    }
                    Uri uri;
                    // Only absolute URIs are kept, and they are stored in AbsoluteUri form, so the
                    // value read back can differ from the one set: the host is lowercased and an
                    // empty path becomes "/". A relative value such as "reports/today" fails this
                    // check and is stored as empty.
                    if (Uri.TryCreate(value, UriKind.Absolute, out uri))
                    {
                        this.url = uri.AbsoluteUri;
                        return;
                    }
                    this.url = string.Empty;
                }
            }

            #endregion
        }

        /// <summary>
        /// A hotkey starts inactive, with no key and no modifiers; the defaults in SettingsHotkeys
        /// override only what they set in their initializers.
        /// </summary>
        public class SettingsHotkey
        {
            public SettingsHotkey()
            {
                Active = false;
                Key = Key.None;
                Modifiers = ModifierKeys.None;
            }

            [ATUserSettingsUnit(false)]
            public Boolean Active { get; set; }

            [ATUserSettingsUnit(false)]
            public Key Key { get; set; }

            [ATUserSettingsUnit(false)]
            public ModifierKeys Modifiers { get; set; }
        }

        public class SettingsHotkeys
        {
            public SettingsHotkeys()
            {
                // BringToFront defaults to F11 and DialSearch to Alt+F12, both active. Hangup and
                // Pickup are also set to Alt+F12 but keep Active false from the SettingsHotkey
                // constructor.
                BringToFront = new SettingsHotkey { Active = true, Key = Key.F11 };
                DialSearch = new SettingsHotkey { Active = true, Key = Key.F12, Modifiers = ModifierKeys.Alt };
                Hangup = new SettingsHotkey { Key = Key.F12, Modifiers = ModifierKeys.Alt };
                Pickup = new SettingsHotkey { Key = Key.F12, Modifiers = ModifierKeys.Alt };
            }

            /// <summary>
            /// Private setters keep these four hotkey objects fixed; only their Active, Key and
            /// Modifiers values change.
            /// </summary>
            public SettingsHotkey BringToFront { get; private set; }
            public SettingsHotkey DialSearch { get; private set; }
            public SettingsHotkey Hangup { get; private set; }
            public SettingsHotkey Pickup { get; private set; }
        }

        public class SettingsMisc
        {
            public SettingsMisc()
            {
                // Misc
                ExtendedSettings = null;
                // Office presence integration starts enabled, while ExtendedSettings starts null.
                OfficePresenceIntegrationActive = true;
            }

            #region Properties

            /// <summary>
            /// The DataSet itself has no unit attribute; its stored form is the string property
            /// below.
            /// </summary>
            public DataSet ExtendedSettings { get; set; }

            /// <summary>
            /// Reading this property converts the current DataSet to a string through
            /// ATExtendedSettingsFactory.ConvertExtendedSettings. Writing it replaces
            /// ExtendedSettings with whatever the matching overload returns for the string. Because
            /// the property is private, outside code can reach it only through reflection.
            /// </summary>
            [ATUserSettingsUnit]
            private string ExtendedSettingsSerialization
            {
                get { return Visualization.ATExtendedSettingsFactory.ConvertExtendedSettings(this.ExtendedSettings); }
                set { this.ExtendedSettings = Visualization.ATExtendedSettingsFactory.ConvertExtendedSettings(value); }
            }
            [ATUserSettingsUnit(false)]
            public bool OfficePresenceIntegrationActive { get; set; }

            #endregion
        }

        /// <summary>
        /// Mobile starts available.
        /// </summary>
        public class SettingsMobile
        {
            public SettingsMobile()
            {
                Available = true;
            }

            #region Properties

            [ATUserSettingsUnit(false)]
            public bool Available { get; set; }

            #endregion
        }

        /// <summary>
        /// The navigation bar starts expanded.
        /// </summary>
        public class SettingsNavigationBar
        {
            public SettingsNavigationBar()
            {
                Collapsed = false;
            }

            #region Properties

            [ATUserSettingsUnit(false)]
            public bool Collapsed { get; set; }

            #endregion
        }

        /// <summary>
        /// The constructor creates all ten pages. Each page has its own empty subclass, so every
        /// page is a distinct type while sharing the Visible flag from SettingPage.
        /// </summary>
        public class SettingsSettingPages
        {
            public SettingsSettingPages()
            {
                Addressbooks = new SettingPageAddressbooks();
                Fax = new SettingPageFax();
                General = new SettingPageGeneral();
                Hotkey = new SettingPageHotkey();
                InstantMessaging = new SettingPageInstantMessaging();
                Logging = new SettingPageLogging();
                Presence = new SettingPagePresence();
                Sms = new SettingPageSms();
                Telephony = new SettingPageTelephony();
                Voicemail = new SettingPageVoicemail();
            }

            #region Properties

            /// <summary>
            /// As at the root, the page setters are private, so only the constructor assigns these.
            /// </summary>
            public SettingPageAddressbooks Addressbooks { get; private set; }
            public SettingPageFax Fax { get; private set; }
            public SettingPageGeneral General { get; private set; }
            public SettingPageHotkey Hotkey { get; private set; }
            public SettingPageInstantMessaging InstantMessaging { get; private set; }
            public SettingPageLogging Logging { get; private set; }
            public SettingPagePresence Presence { get; private set; }
            public SettingPageSms Sms { get; private set; }
            public SettingPageTelephony Telephony { get; private set; }
            public SettingPageVoicemail Voicemail { get; private set; }

            #endregion

            #region Internal classes

            /// <summary>
            /// The protected constructor means only the derived page classes can be instantiated.
            /// Visible defaults to true, so all ten pages start visible.
            /// </summary>
            public class SettingPage
            {
                protected SettingPage()
                {
                    Visible = true;
                }

                /// <summary>
                /// Visible is the only unit on a page, and its attribute has no argument.
                /// </summary>
                [ATUserSettingsUnit]
                public bool Visible { get; set; }
            }

            public class SettingPageAddressbooks : SettingPage
            { }

            public class SettingPageFax : SettingPage
            { }

            public class SettingPageGeneral : SettingPage
            { }

            public class SettingPageHotkey : SettingPage
            { }

            public class SettingPageInstantMessaging : SettingPage
            { }

            public class SettingPageLogging : SettingPage
            { }

            public class SettingPagePresence : SettingPage
            { }

            public class SettingPageSms : SettingPage
            { }

            public class SettingPageTelephony : SettingPage
            { }

            public class SettingPageVoicemail : SettingPage
            { }

            #endregion
        }

        /// <summary>
        /// The team view panel starts active.
        /// </summary>
        public class SettingsTeamview
        {
            public SettingsTeamview()
            {
                PanelActive = true;
            }

            #region Properties

            [ATUserSettingsUnit(false)]
            public Boolean PanelActive { get; set; }

            #endregion
        }
        #endregion
    }
}
