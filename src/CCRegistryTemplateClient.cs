/*
 * Stores one client-configuration template as a registry set. Each stored setting is a private m_
 * field tagged with an ATRegistryUnit path, and a nested group class exposes the same values as
 * public properties. Read runs the base read inside a reader lock keyed by the owner GUID, then
 * has every group copy the fields into its properties. Write does the reverse copy inside a writer
 * lock, then calls the base write. CopyToClientConfig flattens part of the properties, plus any
 * extended settings, into a prefixed string dictionary, and CopyFromClientConfig reads part of
 * them back from unprefixed keys.
 */
using CALBEREL.Atlas.Registry;
using CALBEREL.Atlas.Threading;
using CALBEREL.Atlas.Visualization;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// Names the registry set after Constants.RegistrySetName and passes an empty string as the
    /// attribute's second argument. Each field further down carries its own ATRegistryUnit path,
    /// taken from the nested Constants classes.
    /// </summary>
    [ATRegistrySet(Constants.RegistrySetName, "")]
    public class CCRegistryTemplateClient : ATRegistrySetArray
    {
        #region Locking

        /// <summary>
        /// Static, so one lock object is shared by every instance. Read and Write both pass the
        /// owner GUID's string form as the index. Read takes it as a reader and Write as a writer,
        /// so both use one index per owner.
        /// </summary>
        private static readonly ATIndexedReaderWriterLockSlim s_lock = new ATIndexedReaderWriterLockSlim();

        #endregion Locking

        #region Registry Constants

        /// <summary>
        /// Names for the set as a whole. RegistrySetName feeds the class attribute above, so
        /// changing it changes the name the class is registered under.
        /// </summary>
        public class Constants
        {
            public const string RootPath = "ClientConfig/CFG/General";
            public const string Category = "Settings.ClientConfigSettings";
            public const string RegistrySetName = "CCRegistryTemplateClient";
        }

        #endregion

        #region CCommander

        public class CCommander
        {
            /// <summary>
            /// Relative paths of the form Group/Name. Each one is used twice: as the ATRegistryUnit
            /// path of the matching m_ field, and as the client-config dictionary key (after the
            /// prefix on export, bare on import). Renaming a constant therefore changes both the
            /// stored location and the exchanged key.
            /// </summary>
            public class Constants
            {
                public const string AutoStart = "Commander/AutoStart";
                public const string AutoStartAndQuitWithGroupwareClient = "Commander/AutoStartAndQuitWithGroupwareClient";
                public const string ReplaceOSPhoneDialer = "Commander/ReplaceOSPhoneDialer";
                public const string Available = "Commander/Available";
                public const string BringToFrontOnPhoneCall = "Commander/BringToFrontOnPhoneCall";
                public const string ShowToastOnPhoneCall = "Commander/ShowToastOnPhoneCall";
                public const string ChatBehaviour = "Commander/ChatBehaviour";
                public const string NotificationSound = "Commander/NotificationSound";
            }

            /// <summary>
            /// Travels only through Read and Write via m_CommanderAvailable. Neither client-config
            /// method touches it.
            /// </summary>
            public bool Available { get; set; }
            public bool AutoStart { get; set; }
            public bool AutoStartAndQuitWithGroupwareClient { get; set; }
            public bool ReplaceOSPhoneDialer { get; set; }
            public bool BringToFrontOnPhoneCall { get; set; }
            public bool ShowToastOnPhoneCall { get; set; }
            /// <summary>
            /// Stored as an int in m_ChatBehaviour and exported as that int's text. Renumbering or
            /// reordering the enum members changes what previously saved numbers mean.
            /// </summary>
            public ATChatBehaviourEnum ChatBehaviour { get; set; }
            public string NotificationSound { get; set; }

            #region CTOR

            /// <summary>
            /// These defaults must match the initializers of m_CommanderAvailable through
            /// m_NotificationSound. If Write runs before any Read, BeforeDBWrite copies these
            /// constructor values over the fields. After a Read, the field values replace these
            /// instead.
            /// </summary>
            internal CCommander()
            {
                this.Available = true;
                this.AutoStart = false;
                this.AutoStartAndQuitWithGroupwareClient = false;
                this.ReplaceOSPhoneDialer = true;
                this.BringToFrontOnPhoneCall = true;
                this.ShowToastOnPhoneCall = true;
                this.ChatBehaviour = ATChatBehaviourEnum.InheritFromAdministration;
                this.NotificationSound = string.Empty;
            }

            #endregion
            #region InternalHelper

            /// <summary>
            /// Copies the eight Commander fields into the properties. Read calls it only after
            /// base.Read has returned, inside the reader lock. Every property is overwritten, so
            /// property changes made since the last Write are lost.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.Available = a_this.m_CommanderAvailable;
                this.AutoStart = a_this.m_AutoStart;
                this.AutoStartAndQuitWithGroupwareClient = a_this.m_AutoStartAndQuitWithGroupwareClient;
                this.ReplaceOSPhoneDialer = a_this.m_ReplaceOSPhoneDialer;
                this.BringToFrontOnPhoneCall = a_this.m_BringToFrontOnPhoneCall;
                this.ShowToastOnPhoneCall = a_this.m_ShowToastOnPhoneCall;

                try
                {
                    // The store keeps this value as an int, so it is cast back to the enum here.
                    // BeforeDBWrite performs the reverse cast.
                    this.ChatBehaviour = (ATChatBehaviourEnum)a_this.m_ChatBehaviour;
                }
                catch
                {
                    // if deserialization failed, revert to default value
                    this.ChatBehaviour = ATChatBehaviourEnum.InheritFromAdministration;
                }

                // No null check: whatever string the field holds becomes the property value, null
                // included.
                this.NotificationSound = a_this.m_NotificationSound;
            }

            /// <summary>
            /// Pushes each property into the parent's matching field. Write calls this for every
            /// group before base.Write, so the fields hold the current property values when the
            /// base write runs.
            /// </summary>
            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_CommanderAvailable = this.Available;
                a_this.m_AutoStart = this.AutoStart;
                a_this.m_AutoStartAndQuitWithGroupwareClient = this.AutoStartAndQuitWithGroupwareClient;
                a_this.m_ReplaceOSPhoneDialer = this.ReplaceOSPhoneDialer;
                a_this.m_BringToFrontOnPhoneCall = this.BringToFrontOnPhoneCall;
                a_this.m_ShowToastOnPhoneCall = this.ShowToastOnPhoneCall;
                // Cast to the underlying int because the field is an int. An enum value outside
                // the named members is written as its raw number.
                a_this.m_ChatBehaviour = (int)this.ChatBehaviour;
                a_this.m_NotificationSound = this.NotificationSound;
            }

            #endregion InternalHelper
        }

        #endregion CCommander

        #region CMobile

        /// <summary>
        /// Single flag under Mobile/Available, stored in m_MobileAvailable. It defaults to true in
        /// both the constructor and the field initializer. It takes no part in the client-config
        /// export or import.
        /// </summary>
        public class CMobile
        {
            public class Constants
            {
                public const string Available = "Mobile/Available";
            }

            public bool Available { get; set; }

            #region CTOR

            /// <summary>
            /// Must equal the initializer of m_MobileAvailable, for the same reason as the
            /// CCommander constructor: whichever of Read or Write runs first decides which default
            /// survives.
            /// </summary>
            internal CMobile()
            {
                this.Available = true;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Reads m_MobileAvailable, the field tagged with Mobile/Available. Each group's
            /// Available setting needs its own field name, because they all live on the one parent
            /// class.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.Available = a_this.m_MobileAvailable;
            }

            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_MobileAvailable = this.Available;
            }

            #endregion InternalHelper
        }

        #endregion CMobile

        #region CConversations

        /// <summary>
        /// Single PopOut flag under Conversations/PopOut, defaulting to false and mapped to
        /// m_PopOut. Unlike Mobile, it is both exported by CopyToClientConfig and read back by
        /// CopyFromClientConfig.
        /// </summary>
        public class CConversations
        {
            public class Constants
            {
                public const string PopOut = "Conversations/PopOut";
            }

            public bool PopOut { get; set; }

            #region CTOR

            internal CConversations()
            {
                this.PopOut = false;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Takes m_PopOut after base.Read. The property and the field are two copies of one
            /// setting that are synchronised only inside Read and Write.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.PopOut = a_this.m_PopOut;
            }

            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_PopOut = this.PopOut;
            }

            #endregion InternalHelper
        }

        #endregion

        #region CDashboard

        public class CDashboard
        {
            public class Constants
            {
                public const string Available = "Dashboard/Available";
                /// <summary>
                /// The path for Url serves as the export key. On export its value is replaced by
                /// the dashboard default whenever the Url is null, empty or whitespace only.
                /// </summary>
                public const string Url = "Dashboard/Url";
                public const string AutoActivateInContactCard = "Dashboard/AutoActivateInContactCard";
                public const string AutoActivateInConversations = "Dashboard/AutoActivateInConversations";
                public const string ShowBeforePickup = "Dashboard/ShowBeforePickup";
            }

            public bool Available { get; set; }
            /// <summary>
            /// Starts as an empty string. Null, empty and whitespace-only values are all exported
            /// alike: a Url of "  " leaves the dictionary holding
            /// ATGeneralSettingsManager.UrlDashboardDefault.
            /// </summary>
            public string Url { get; set; }
            public bool AutoActivateInContactCard { get; set; }
            public bool AutoActivateInConversations { get; set; }
            public bool ShowBeforePickup { get; set; }

            #region CTOR

            /// <summary>
            /// These defaults match the m_Dashboard, m_Url and m_AutoActivate/m_ShowBeforePickup
            /// initializers. ShowBeforePickup is the only one of the three behaviour flags that
            /// starts as true.
            /// </summary>
            internal CDashboard()
            {
                this.Available = true;
                this.Url = string.Empty;
                this.AutoActivateInContactCard = false;
                this.AutoActivateInConversations = false;
                this.ShowBeforePickup = true;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Copies the five Dashboard fields. Available maps to m_DashboardAvailable, which is
            /// kept apart from m_CommanderAvailable and m_MobileAvailable because all three groups
            /// have an Available setting on the same parent.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.Available = a_this.m_DashboardAvailable;
                this.Url = a_this.m_Url;
                this.AutoActivateInContactCard = a_this.m_AutoActivateInContactCard;
                this.AutoActivateInConversations = a_this.m_AutoActivateInConversations;
                this.ShowBeforePickup = a_this.m_ShowBeforePickup;
            }

            /// <summary>
            /// Copies all five properties back, including Url into m_Url, whose attribute is marked
            /// ReadOnly.
            /// </summary>
            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_DashboardAvailable = this.Available;
                a_this.m_Url = this.Url;
                a_this.m_AutoActivateInContactCard = this.AutoActivateInContactCard;
                a_this.m_AutoActivateInConversations = this.AutoActivateInConversations;
                a_this.m_ShowBeforePickup = this.ShowBeforePickup;
            }

            #endregion InternalHelper
        }

        #endregion

        #region CAddressbooks

        public class CAddressbooks
        {
            public class Constants
            {
                public const string PrioritizeLocalAddressbooksHigherThanVDir = "Addressbooks/PrioritizeLocalAddressbooksHigherThanVDir";
                public const string ConnectToNotesDefaultContactsFolder = "Addressbooks/ConnectToNotesDefaultContactsFolder";
                public const string ConnectToOutlookDefaultContactsFolder = "Addressbooks/ConnectToOutlookDefaultContactsFolder";
            }

            public bool PrioritizeLocalAddressbooksHigherThanVDir { get; set; }
            public bool ConnectToNotesDefaultContactsFolder { get; set; }
            public bool ConnectToOutlookDefaultContactsFolder { get; set; }

            #region CTOR

            internal CAddressbooks()
            {
                this.PrioritizeLocalAddressbooksHigherThanVDir = true;
                this.ConnectToNotesDefaultContactsFolder = true;
                this.ConnectToOutlookDefaultContactsFolder = true;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Straight copy of the three m_ fields. Order does not matter, since no value depends
            /// on another.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.PrioritizeLocalAddressbooksHigherThanVDir = a_this.m_PrioritizeLocalAddressbooksHigherThanVDir;
                this.ConnectToNotesDefaultContactsFolder = a_this.m_ConnectToNotesDefaultContactsFolder;
                this.ConnectToOutlookDefaultContactsFolder = a_this.m_ConnectToOutlookDefaultContactsFolder;
            }

            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_PrioritizeLocalAddressbooksHigherThanVDir = this.PrioritizeLocalAddressbooksHigherThanVDir;
                a_this.m_ConnectToNotesDefaultContactsFolder = this.ConnectToNotesDefaultContactsFolder;
                a_this.m_ConnectToOutlookDefaultContactsFolder = this.ConnectToOutlookDefaultContactsFolder;
            }

            #endregion InternalHelper
        }

        #endregion

        #region CMisc

        /// <summary>
        /// Two unrelated settings: the raw ExtendedSettingsSerialization text and the
        /// OfficePresenceIntegrationActive flag. The serialization string is never exported under
        /// its own key. CopyToClientConfig parses it and writes the settings it contains instead.
        /// </summary>
        public class CMisc
        {
            public class Constants
            {
                public const string ExtendedSettingsSerialization = "Misc/ExtendedSettingsSerialization";
                public const string OfficePresenceIntegrationActive = "Misc/OfficePresenceIntegrationActive";
            }

            /// <summary>
            /// Null by default. Null and empty both mean there are no extended settings to export.
            /// </summary>
            public string ExtendedSettingsSerialization { get; set; }
            public bool OfficePresenceIntegrationActive { get; set; }

            #region CTOR

            internal CMisc()
            {
                // Explicit null matches m_ExtendedSettingsSerialization, which has no initializer
                // and so also starts as null.
                this.ExtendedSettingsSerialization = null;
                this.OfficePresenceIntegrationActive = true;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Copies the serialization text as it is, without parsing it. Parsing happens only in
            /// CopyToClientConfig, so a malformed string passes through this copy unchanged.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.ExtendedSettingsSerialization = a_this.m_ExtendedSettingsSerialization;
                this.OfficePresenceIntegrationActive = a_this.m_OfficePresenceIntegrationActive;
            }

            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_ExtendedSettingsSerialization = this.ExtendedSettingsSerialization;
                a_this.m_OfficePresenceIntegrationActive = this.OfficePresenceIntegrationActive;
            }

            #endregion InternalHelper
        }

        #endregion CMisc

        #region CNavigationBar

        /// <summary>
        /// Holds the Collapsed flag, defaulting to true in both the constructor and m_Collapsed. It
        /// is exported and imported under NavigationBar/Collapsed.
        /// </summary>
        public class CNavigationBar
        {
            public class Constants
            {
                public const string Collapsed = "NavigationBar/Collapsed";
            }

            public bool Collapsed { get; set; }

            #region CTOR

            internal CNavigationBar()
            {
                this.Collapsed = true;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Takes m_Collapsed after the base read; BeforeDBWrite below performs the one-line
            /// reverse copy.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.Collapsed = a_this.m_Collapsed;
            }

            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_Collapsed = this.Collapsed;
            }

            #endregion InternalHelper
        }

        #endregion CNavigationBar

        #region CSettingPages

        /// <summary>
        /// Visibility flags for ten settings pages, all true by default. Every backing field's
        /// attribute is marked ReadOnly. The export writes these flags under keys spelled
        /// differently from the store paths, and CopyFromClientConfig does not read them back.
        /// </summary>
        public class CSettingPages
        {
            public class Constants
            {
                /// <summary>
                /// Store paths put /Visible under a per-page folder, e.g. SettingPages/Fax/Visible.
                /// The export keys are separate literals in CopyToClientConfig, so renaming a page
                /// means changing both places.
                /// </summary>
                public const string Fax = "SettingPages/Fax/Visible";
                public const string General = "SettingPages/General/Visible";
                public const string Hotkey = "SettingPages/Hotkey/Visible";
                public const string InstantMessaging = "SettingPages/InstantMessaging/Visible";
                public const string Logging = "SettingPages/Logging/Visible";
                public const string Presence = "SettingPages/Presence/Visible";
                public const string Sms = "SettingPages/Sms/Visible";
                public const string Telephony = "SettingPages/Telephony/Visible";
                public const string Voicemail = "SettingPages/Voicemail/Visible";
                public const string Addressbooks = "SettingPages/Addressbooks/Visible";
            }

            public bool FaxVisible { get; set; }
            public bool GeneralVisible { get; set; }
            public bool HotkeyVisible { get; set; }
            public bool InstantMessagingVisible { get; set; }
            public bool LoggingVisible { get; set; }
            public bool PresenceVisible { get; set; }
            public bool SmsVisible { get; set; }
            public bool TelephonyVisible { get; set; }
            public bool VoicemailVisible { get; set; }
            public bool AddressbooksVisible { get; set; }

            #region CTOR

            /// <summary>
            /// All ten start true, matching the initializers of m_Fax through m_Addressbooks.
            /// </summary>
            internal CSettingPages()
            {
                this.FaxVisible = true;
                this.GeneralVisible = true;
                this.HotkeyVisible = true;
                this.InstantMessagingVisible = true;
                this.LoggingVisible = true;
                this.PresenceVisible = true;
                this.SmsVisible = true;
                this.TelephonyVisible = true;
                this.VoicemailVisible = true;
                this.AddressbooksVisible = true;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Maps each short field name to its *Visible property, e.g. m_Fax to FaxVisible.
            /// m_Addressbooks is this page flag, not one of the Addressbooks group's settings.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.FaxVisible = a_this.m_Fax;
                this.GeneralVisible = a_this.m_General;
                this.HotkeyVisible = a_this.m_Hotkey;
                this.InstantMessagingVisible = a_this.m_InstantMessaging;
                this.LoggingVisible = a_this.m_Logging;
                this.PresenceVisible = a_this.m_Presence;
                this.SmsVisible = a_this.m_Sms;
                this.TelephonyVisible = a_this.m_Telephony;
                this.VoicemailVisible = a_this.m_Voicemail;
                this.AddressbooksVisible = a_this.m_Addressbooks;
            }

            /// <summary>
            /// Writes all ten flags back into their fields, even though every one of those fields'
            /// attributes carries ReadOnly = true.
            /// </summary>
            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_Fax = this.FaxVisible;
                a_this.m_General = this.GeneralVisible;
                a_this.m_Hotkey = this.HotkeyVisible;
                a_this.m_InstantMessaging = this.InstantMessagingVisible;
                a_this.m_Logging = this.LoggingVisible;
                a_this.m_Presence = this.PresenceVisible;
                a_this.m_Sms = this.SmsVisible;
                a_this.m_Telephony = this.TelephonyVisible;
                a_this.m_Voicemail = this.VoicemailVisible;
                a_this.m_Addressbooks = this.AddressbooksVisible;
            }

            #endregion InternalHelper
        }

        #endregion CSettingPages

        #region CTeamview

        /// <summary>
        /// Single Active flag under Teamview/Active, defaulting to false and mapped to the field
        /// m_Active. Neither client-config method reads or writes it.
        /// </summary>
        public class CTeamview
        {
            public class Constants
            {
                public const string Active = "Teamview/Active";
            }

            public bool Active { get; set; }

            #region CTOR

            internal CTeamview()
            {
                this.Active = false;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Copies m_Active after the base read. Despite the generic name, that field belongs
            /// only to this group.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.Active = a_this.m_Active;
            }

            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_Active = this.Active;
            }

            #endregion InternalHelper
        }

        #endregion CTeamview

        #region CHotkeys

        /// <summary>
        /// Eleven hotkey definitions, each made of three values: an Active flag, a key code and a
        /// modifier mask. Each of the 33 properties has its own m_ field and Constants path, and
        /// all 33 are both exported and imported.
        /// </summary>
        public class CHotkeys
        {
            public class Constants
            {
                /// <summary>
                /// Each hotkey's three values sit under one folder, e.g. Hotkeys/Pickup/Key. The
                /// same strings, prefixed, are the export keys, and unprefixed they are the import
                /// keys.
                /// </summary>
                public const string BringToFrontActive = "Hotkeys/BringToFront/Active";
                public const string BringToFrontKey = "Hotkeys/BringToFront/Key";
                public const string BringToFrontModifiers = "Hotkeys/BringToFront/Modifiers";
                public const string DialSearchActive = "Hotkeys/DialSearch/Active";
                public const string DialSearchKey = "Hotkeys/DialSearch/Key";
                public const string DialSearchModifiers = "Hotkeys/DialSearch/Modifiers";
                public const string HangupActive = "Hotkeys/Hangup/Active";
                public const string HangupKey = "Hotkeys/Hangup/Key";
                public const string HangupModifiers = "Hotkeys/Hangup/Modifiers";
                public const string PickupActive = "Hotkeys/Pickup/Active";
                public const string PickupKey = "Hotkeys/Pickup/Key";
                public const string PickupModifiers = "Hotkeys/Pickup/Modifiers";
                public const string HoldCallActive = "Hotkeys/HoldCall/Active";
                public const string HoldCallKey = "Hotkeys/HoldCall/Key";
                public const string HoldCallModifiers = "Hotkeys/HoldCall/Modifiers";
                public const string BlindTransferActive = "Hotkeys/BlindTransfer/Active";
                public const string BlindTransferKey = "Hotkeys/BlindTransfer/Key";
                public const string BlindTransferModifiers = "Hotkeys/BlindTransfer/Modifiers";
                public const string ConsultationActive = "Hotkeys/Consultation/Active";
                public const string ConsultationKey = "Hotkeys/Consultation/Key";
                public const string ConsultationModifiers = "Hotkeys/Consultation/Modifiers";
                public const string ConsultationConferenceActive = "Hotkeys/ConsultationConference/Active";
                public const string ConsultationConferenceKey = "Hotkeys/ConsultationConference/Key";
                public const string ConsultationConferenceModifiers = "Hotkeys/ConsultationConference/Modifiers";
                public const string ShiftNavigationItemsActive = "Hotkeys/ShiftNavigationItems/Active";
                public const string ShiftNavigationItemsKey = "Hotkeys/ShiftNavigationItems/Key";
                public const string ShiftNavigationItemsModifiers = "Hotkeys/ShiftNavigationItems/Modifiers";
                public const string TeamDeskAvailableNotAvailableActive = "Hotkeys/TeamDeskAvailableNotAvailable/Active";
                public const string TeamDeskAvailableNotAvailableKey = "Hotkeys/TeamDeskAvailableNotAvailable/Key";
                public const string TeamDeskAvailableNotAvailableModifiers = "Hotkeys/TeamDeskAvailableNotAvailable/Modifiers";
                public const string TeamDeskWrapUpActive = "Hotkeys/TeamDeskWrapUp/Active";
                public const string TeamDeskWrapUpKey = "Hotkeys/TeamDeskWrapUp/Key";
                public const string TeamDeskWrapUpModifiers = "Hotkeys/TeamDeskWrapUp/Modifiers";
            }

            public bool BringToFrontActive { get; set; }
            /// <summary>
            /// Key codes and modifier masks are plain ints. This class never range-checks them, so
            /// a stored or imported number that is not a defined Key or ModifierKeys value is kept
            /// as it is.
            /// </summary>
            public int BringToFrontKey { get; set; }
            public int BringToFrontModifiers { get; set; }
            public bool DialSearchActive { get; set; }
            public int DialSearchKey { get; set; }
            public int DialSearchModifiers { get; set; }
            public bool HangupActive { get; set; }
            public int HangupKey { get; set; }
            public int HangupModifiers { get; set; }
            public bool PickupActive { get; set; }
            public int PickupKey { get; set; }
            public int PickupModifiers { get; set; }
            public bool HoldCallActive { get; set; }
            public int HoldCallKey { get; set; }
            public int HoldCallModifiers { get; set; }
            public bool BlindTransferActive { get; set; }
            public int BlindTransferKey { get; set; }
            public int BlindTransferModifiers { get; set; }
            public bool ConsultationActive { get; set; }
            public int ConsultationKey { get; set; }
            public int ConsultationModifiers { get; set; }
            public bool ConsultationConferenceActive { get; set; }
            public int ConsultationConferenceKey { get; set; }
            public int ConsultationConferenceModifiers { get; set; }
            public bool ShiftNavigationItemsActive { get; set; }
            public int ShiftNavigationItemsKey { get; set; }
            public int ShiftNavigationItemsModifiers { get; set; }
            public bool TeamDeskAvailableNotAvailableActive { get; set; }
            public int TeamDeskAvailableNotAvailableKey { get; set; }
            public int TeamDeskAvailableNotAvailableModifiers { get; set; }
            public bool TeamDeskWrapUpActive { get; set; }
            public int TeamDeskWrapUpKey { get; set; }
            public int TeamDeskWrapUpModifiers { get; set; }

            #region CTOR

            /// <summary>
            /// Key and modifier codes are the values of Key and ModifierKeys, kept as plain ints and
            /// passed through unchanged to the store and to the client configuration.
            /// </summary>
            internal CHotkeys()
            {
                // Only BringToFront (F11, no modifiers) and DialSearch (Alt+F12) start active.
                // Seven inactive hotkeys also default to Alt+F12, so activating any of them
                // without changing its key puts a second action on the same combination.
                this.BringToFrontActive = true;
                this.BringToFrontKey = (int)Key.F11;
                this.BringToFrontModifiers = (int)ModifierKeys.None;
                this.DialSearchActive = true;
                this.DialSearchKey = (int)Key.F12;
                this.DialSearchModifiers = (int)ModifierKeys.Alt;
                this.HangupActive = false;
                this.HangupKey = (int)Key.F12;
                this.HangupModifiers = (int)ModifierKeys.Alt;
                this.PickupActive = false;
                this.PickupKey = (int)Key.F12;
                this.PickupModifiers = (int)ModifierKeys.Alt;
                this.HoldCallActive = false;
                this.HoldCallKey = (int)Key.F12;
                this.HoldCallModifiers = (int)ModifierKeys.Alt;
                this.BlindTransferActive = false;
                this.BlindTransferKey = (int)Key.F12;
                this.BlindTransferModifiers = (int)ModifierKeys.Alt;
                this.ConsultationActive = false;
                this.ConsultationKey = (int)Key.F12;
                this.ConsultationModifiers = (int)ModifierKeys.Alt;
                this.ConsultationConferenceActive = false;
                this.ConsultationConferenceKey = (int)Key.F12;
                this.ConsultationConferenceModifiers = (int)ModifierKeys.Alt;
                this.ShiftNavigationItemsActive = false;
                this.ShiftNavigationItemsKey = (int)Key.F12;
                this.ShiftNavigationItemsModifiers = (int)ModifierKeys.Alt;
                this.TeamDeskAvailableNotAvailableActive = false;
                // The two TeamDesk hotkeys are the only inactive ones that default to a different
                // key, F6 and F7 with no modifiers.
                this.TeamDeskAvailableNotAvailableKey = (int)Key.F6;
                this.TeamDeskAvailableNotAvailableModifiers = (int)ModifierKeys.None;
                this.TeamDeskWrapUpActive = false;
                this.TeamDeskWrapUpKey = (int)Key.F7;
                this.TeamDeskWrapUpModifiers = (int)ModifierKeys.None;
            }

            #endregion

            #region InternalHelper

            /// <summary>
            /// Copies all 33 fields, each into the property of the same name without the m_ prefix.
            /// A new hotkey needs a constant, a property, a field, a constructor default, a line
            /// here and in BeforeDBWrite, and a line in each client-config method.
            /// </summary>
            internal void AfterDBRead(CCRegistryTemplateClient a_this)
            {
                this.BringToFrontActive = a_this.m_BringToFrontActive;
                this.BringToFrontKey = a_this.m_BringToFrontKey;
                this.BringToFrontModifiers = a_this.m_BringToFrontModifiers;
                this.DialSearchActive = a_this.m_DialSearchActive;
                this.DialSearchKey = a_this.m_DialSearchKey;
                this.DialSearchModifiers = a_this.m_DialSearchModifiers;
                this.HangupActive = a_this.m_HangupActive;
                this.HangupKey = a_this.m_HangupKey;
                this.HangupModifiers = a_this.m_HangupModifiers;
                this.PickupActive = a_this.m_PickupActive;
                this.PickupKey = a_this.m_PickupKey;
                this.PickupModifiers = a_this.m_PickupModifiers;
                this.HoldCallActive = a_this.m_HoldCallActive;
                this.HoldCallKey = a_this.m_HoldCallKey;
                this.HoldCallModifiers = a_this.m_HoldCallModifiers;
                this.BlindTransferActive = a_this.m_BlindTransferActive;
                this.BlindTransferKey = a_this.m_BlindTransferKey;
                this.BlindTransferModifiers = a_this.m_BlindTransferModifiers;
                this.ConsultationActive = a_this.m_ConsultationActive;
                this.ConsultationKey = a_this.m_ConsultationKey;
                this.ConsultationModifiers = a_this.m_ConsultationModifiers;
                this.ConsultationConferenceActive = a_this.m_ConsultationConferenceActive;
                this.ConsultationConferenceKey = a_this.m_ConsultationConferenceKey;
                this.ConsultationConferenceModifiers = a_this.m_ConsultationConferenceModifiers;
                this.ShiftNavigationItemsActive = a_this.m_ShiftNavigationItemsActive;
                this.ShiftNavigationItemsKey = a_this.m_ShiftNavigationItemsKey;
                this.ShiftNavigationItemsModifiers = a_this.m_ShiftNavigationItemsModifiers;
                this.TeamDeskAvailableNotAvailableActive = a_this.m_TeamDeskAvailableNotAvailableActive;
                this.TeamDeskAvailableNotAvailableKey = a_this.m_TeamDeskAvailableNotAvailableKey;
                this.TeamDeskAvailableNotAvailableModifiers = a_this.m_TeamDeskAvailableNotAvailableModifiers;
                this.TeamDeskWrapUpActive = a_this.m_TeamDeskWrapUpActive;
                this.TeamDeskWrapUpKey = a_this.m_TeamDeskWrapUpKey;
                this.TeamDeskWrapUpModifiers = a_this.m_TeamDeskWrapUpModifiers;
            }

            /// <summary>
            /// Mirror of AfterDBRead. A hotkey listed in only one of the two methods would either
            /// never reach the field before base.Write or never be refreshed after base.Read.
            /// </summary>
            internal void BeforeDBWrite(CCRegistryTemplateClient a_this)
            {
                a_this.m_BringToFrontActive = this.BringToFrontActive;
                a_this.m_BringToFrontKey = this.BringToFrontKey;
                a_this.m_BringToFrontModifiers = this.BringToFrontModifiers;
                a_this.m_DialSearchActive = this.DialSearchActive;
                a_this.m_DialSearchKey = this.DialSearchKey;
                a_this.m_DialSearchModifiers = this.DialSearchModifiers;
                a_this.m_HangupActive = this.HangupActive;
                a_this.m_HangupKey = this.HangupKey;
                a_this.m_HangupModifiers = this.HangupModifiers;
                a_this.m_PickupActive = this.PickupActive;
                a_this.m_PickupKey = this.PickupKey;
                a_this.m_PickupModifiers = this.PickupModifiers;
                a_this.m_HoldCallActive = this.HoldCallActive;
                a_this.m_HoldCallKey = this.HoldCallKey;
                a_this.m_HoldCallModifiers = this.HoldCallModifiers;
                a_this.m_BlindTransferActive = this.BlindTransferActive;
                a_this.m_BlindTransferKey = this.BlindTransferKey;
                a_this.m_BlindTransferModifiers = this.BlindTransferModifiers;
                a_this.m_ConsultationActive = this.ConsultationActive;
                a_this.m_ConsultationKey = this.ConsultationKey;
                a_this.m_ConsultationModifiers = this.ConsultationModifiers;
                a_this.m_ConsultationConferenceActive = this.ConsultationConferenceActive;
                a_this.m_ConsultationConferenceKey = this.ConsultationConferenceKey;
                a_this.m_ConsultationConferenceModifiers = this.ConsultationConferenceModifiers;
                a_this.m_ShiftNavigationItemsActive = this.ShiftNavigationItemsActive;
                a_this.m_ShiftNavigationItemsKey = this.ShiftNavigationItemsKey;
                a_this.m_ShiftNavigationItemsModifiers = this.ShiftNavigationItemsModifiers;
                a_this.m_TeamDeskAvailableNotAvailableActive = this.TeamDeskAvailableNotAvailableActive;
                a_this.m_TeamDeskAvailableNotAvailableKey = this.TeamDeskAvailableNotAvailableKey;
                a_this.m_TeamDeskAvailableNotAvailableModifiers = this.TeamDeskAvailableNotAvailableModifiers;
                a_this.m_TeamDeskWrapUpActive = this.TeamDeskWrapUpActive;
                a_this.m_TeamDeskWrapUpKey = this.TeamDeskWrapUpKey;
                a_this.m_TeamDeskWrapUpModifiers = this.TeamDeskWrapUpModifiers;                
            }

            #endregion InternalHelper
        }

        #endregion CHotkeys

        #region General

        /// <summary>
        /// Creates every group with its constructor defaults, so the properties can be used before
        /// any Read. The m_ fields keep their own initializers until Read or Write copies between
        /// the two.
        /// </summary>
        public CCRegistryTemplateClient()
        {
            this.Commander = new CCommander();
            this.Mobile = new CMobile();
            this.Conversations = new CConversations();
            this.Dashboard = new CDashboard();
            this.Addressbooks = new CAddressbooks();
            this.Misc = new CMisc();
            this.NavigationBar = new CNavigationBar();
            this.SettingPages = new CSettingPages();
            this.Teamview = new CTeamview();
            this.Hotkeys = new CHotkeys();
        }

        #region Registry Interaction

        /// <summary>
        /// Loads the set and refreshes the groups. The base read and the ten AfterDBRead calls
        /// share one reader lock indexed by a_ownerGuid, so the properties are filled from the
        /// fields before the lock is released.
        /// </summary>
        public void Read(ATRegistrySet a_parent, string a_instanceName, ATGuid a_ownerGuid, string a_templateCategory)
        {
            // The lock index is a_ownerGuid.ToString(). Write derives its index the same way, so
            // Read and Write for one owner use the same index.
            s_lock.ExecuteInReaderLock(a_ownerGuid.ToString(), delegate
            {
                base.Read(a_parent, a_instanceName, a_ownerGuid, a_templateCategory);

                // The order of the group calls does not matter, since each reads only its own
                // fields. They must follow base.Read, or the properties would receive the values
                // the fields held before the read.
                this.Commander.AfterDBRead(this);
                this.Mobile.AfterDBRead(this);
                this.Conversations.AfterDBRead(this);
                this.Dashboard.AfterDBRead(this);
                this.Addressbooks.AfterDBRead(this);
                this.Misc.AfterDBRead(this);
                this.NavigationBar.AfterDBRead(this);
                this.SettingPages.AfterDBRead(this);
                this.Teamview.AfterDBRead(this);
                this.Hotkeys.AfterDBRead(this);
            });
        }

        /// <summary>
        /// Saves the properties. The ten BeforeDBWrite calls copy into the m_ fields first, then
        /// base.Write runs, all inside a writer lock indexed by the owner GUID string. Only the
        /// owner GUID is passed here; the parent, instance name and category given to Read are not
        /// supplied again.
        /// </summary>
        public void Write(ATGuid a_ownerGuid)
        {
            s_lock.ExecuteInWriterLock(a_ownerGuid.ToString(), delegate
            {
                // Every group must copy in before the base write. A group left out here would have
                // its stored value taken from the last Read or from the field initializer.
                this.Commander.BeforeDBWrite(this);
                this.Mobile.BeforeDBWrite(this);
                this.Conversations.BeforeDBWrite(this);
                this.Dashboard.BeforeDBWrite(this);
                this.Addressbooks.BeforeDBWrite(this);
                this.Misc.BeforeDBWrite(this);
                this.NavigationBar.BeforeDBWrite(this);
                this.SettingPages.BeforeDBWrite(this);
                this.Teamview.BeforeDBWrite(this);
                this.Hotkeys.BeforeDBWrite(this);

                // Must stay after the BeforeDBWrite calls. Run first, it would save whatever the
                // fields held from the last Read or their initializers, not the current
                // properties.
                base.Write(a_ownerGuid);
            });
        }

        #endregion Registry Interaction

        #region Sub-Registry-Objects

        /// <summary>
        /// Setters are private and only the constructor assigns them, so each group object stays
        /// the same for the instance's lifetime. Callers change settings through the group's
        /// properties.
        /// </summary>
        public CCommander Commander { get; private set; }
        public CMobile Mobile { get; private set; }
        public CConversations Conversations { get; private set; }
        public CDashboard Dashboard { get; private set; }
        public CAddressbooks Addressbooks { get; private set; }
        public CMisc Misc { get; private set; }
        public CNavigationBar NavigationBar { get; private set; }
        public CSettingPages SettingPages { get; private set; }
        public CTeamview Teamview { get; private set; }
        public CHotkeys Hotkeys { get; private set; }

        #endregion

        #region Variables

        /// <summary>
        /// Backing fields for the store. Each initializer repeats the default from the owning
        /// group's constructor, and each attribute path is that group's Constants entry, so the
        /// stored path and the dictionary key share one string.
        /// </summary>
        [ATRegistryUnit(CCommander.Constants.Available)]
        private bool m_CommanderAvailable = true;

        [ATRegistryUnit(CCommander.Constants.AutoStart)]
        private bool m_AutoStart = false;

        [ATRegistryUnit(CCommander.Constants.AutoStartAndQuitWithGroupwareClient)]
        private bool m_AutoStartAndQuitWithGroupwareClient = false;

        [ATRegistryUnit(CCommander.Constants.ReplaceOSPhoneDialer)]
        private bool m_ReplaceOSPhoneDialer = true;

        [ATRegistryUnit(CCommander.Constants.BringToFrontOnPhoneCall)]
        private bool m_BringToFrontOnPhoneCall = true;

        [ATRegistryUnit(CCommander.Constants.ShowToastOnPhoneCall)]
        private bool m_ShowToastOnPhoneCall = true;

        /// <summary>
        /// Kept as an int while the property is an enum. The conversion happens in CCommander's
        /// AfterDBRead and BeforeDBWrite.
        /// </summary>
        [ATRegistryUnit(CCommander.Constants.ChatBehaviour)]
        private int m_ChatBehaviour = (int)ATChatBehaviourEnum.InheritFromAdministration;

        [ATRegistryUnit(CCommander.Constants.NotificationSound)]
        private string m_NotificationSound = string.Empty;

        [ATRegistryUnit(CMobile.Constants.Available)]
        private bool m_MobileAvailable = true;

        [ATRegistryUnit(CDashboard.Constants.Available)]
        private bool m_DashboardAvailable = true;

        /// <summary>
        /// Marked ReadOnly in its attribute, as are m_ExtendedSettingsSerialization and the ten
        /// SettingPages fields. BeforeDBWrite still assigns to it like any other field.
        /// </summary>
        [ATRegistryUnit(CDashboard.Constants.Url, ReadOnly = true)]
        private string m_Url = string.Empty;

        [ATRegistryUnit(CDashboard.Constants.AutoActivateInContactCard)]
        private bool m_AutoActivateInContactCard = false;

        [ATRegistryUnit(CDashboard.Constants.AutoActivateInConversations)]
        private bool m_AutoActivateInConversations = false;

        [ATRegistryUnit(CDashboard.Constants.ShowBeforePickup)]
        private bool m_ShowBeforePickup = true;

        [ATRegistryUnit(CConversations.Constants.PopOut)]
        private bool m_PopOut = false;

        [ATRegistryUnit(CAddressbooks.Constants.PrioritizeLocalAddressbooksHigherThanVDir)]
        private bool m_PrioritizeLocalAddressbooksHigherThanVDir = true;

        [ATRegistryUnit(CAddressbooks.Constants.ConnectToNotesDefaultContactsFolder)]
        private bool m_ConnectToNotesDefaultContactsFolder = true;
        
        [ATRegistryUnit(CAddressbooks.Constants.ConnectToOutlookDefaultContactsFolder)]
        private bool m_ConnectToOutlookDefaultContactsFolder = true;
      
        /// <summary>
        /// Has no initializer, so it starts as null, matching CMisc's constructor.
        /// </summary>
        [ATRegistryUnit(CMisc.Constants.ExtendedSettingsSerialization, ReadOnly = true)]
        private string m_ExtendedSettingsSerialization;

        [ATRegistryUnit(CMisc.Constants.OfficePresenceIntegrationActive)]
        private bool m_OfficePresenceIntegrationActive = true;

        [ATRegistryUnit(CNavigationBar.Constants.Collapsed)]
        private bool m_Collapsed = true;

        /// <summary>
        /// First of the ten SettingPages fields. All default to true and all carry ReadOnly = true
        /// on their attributes.
        /// </summary>
        [ATRegistryUnit(CSettingPages.Constants.Fax, ReadOnly = true)]
        private bool m_Fax = true;

        [ATRegistryUnit(CSettingPages.Constants.General, ReadOnly = true)]
        private bool m_General = true;

        [ATRegistryUnit(CSettingPages.Constants.Hotkey, ReadOnly = true)]
        private bool m_Hotkey = true;

        [ATRegistryUnit(CSettingPages.Constants.InstantMessaging, ReadOnly = true)]
        private bool m_InstantMessaging = true;

        [ATRegistryUnit(CSettingPages.Constants.Logging, ReadOnly = true)]
        private bool m_Logging = true;

        [ATRegistryUnit(CSettingPages.Constants.Presence, ReadOnly = true)]
        private bool m_Presence = true;

        [ATRegistryUnit(CSettingPages.Constants.Sms, ReadOnly = true)]
        private bool m_Sms = true;

        [ATRegistryUnit(CSettingPages.Constants.Telephony, ReadOnly = true)]
        private bool m_Telephony = true;

        [ATRegistryUnit(CSettingPages.Constants.Voicemail, ReadOnly = true)]
        private bool m_Voicemail = true;

        [ATRegistryUnit(CSettingPages.Constants.Addressbooks, ReadOnly = true)]
        private bool m_Addressbooks = true;
        
        /// <summary>
        /// Teamview's flag. Its bare name is unrelated to the many Hotkeys fields ending in Active
        /// below.
        /// </summary>
        [ATRegistryUnit(CTeamview.Constants.Active)]
        private bool m_Active = false;

        [ATRegistryUnit(CHotkeys.Constants.BringToFrontActive)]
        private bool m_BringToFrontActive = true;

        /// <summary>
        /// Key and modifier fields store the enum values cast to int, the same values the CHotkeys
        /// constructor assigns.
        /// </summary>
        [ATRegistryUnit(CHotkeys.Constants.BringToFrontKey)]
        private int m_BringToFrontKey = (int)Key.F11;

        [ATRegistryUnit(CHotkeys.Constants.BringToFrontModifiers)]
        private int m_BringToFrontModifiers = (int)ModifierKeys.None;

        [ATRegistryUnit(CHotkeys.Constants.DialSearchActive)]
        private bool m_DialSearchActive = true;

        [ATRegistryUnit(CHotkeys.Constants.DialSearchKey)]
        private int m_DialSearchKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.DialSearchModifiers)]
        private int m_DialSearchModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.HangupActive)]
        private bool m_HangupActive = false;

        [ATRegistryUnit(CHotkeys.Constants.HangupKey)]
        private int m_HangupKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.HangupModifiers)]
        private int m_HangupModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.PickupActive)]
        private bool m_PickupActive = false;

        [ATRegistryUnit(CHotkeys.Constants.PickupKey)]
        private int m_PickupKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.PickupModifiers)]
        private int m_PickupModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.HoldCallActive)]
        private bool m_HoldCallActive = false;

        [ATRegistryUnit(CHotkeys.Constants.HoldCallKey)]
        private int m_HoldCallKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.HoldCallModifiers)]
        private int m_HoldCallModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.BlindTransferActive)]
        private bool m_BlindTransferActive = false;

        [ATRegistryUnit(CHotkeys.Constants.BlindTransferKey)]
        private int m_BlindTransferKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.BlindTransferModifiers)]
        private int m_BlindTransferModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.ConsultationActive)]
        private bool m_ConsultationActive = false;

        [ATRegistryUnit(CHotkeys.Constants.ConsultationKey)]
        private int m_ConsultationKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.ConsultationModifiers)]
        private int m_ConsultationModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.ConsultationConferenceActive)]
        private bool m_ConsultationConferenceActive = false;

        [ATRegistryUnit(CHotkeys.Constants.ConsultationConferenceKey)]
        private int m_ConsultationConferenceKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.ConsultationConferenceModifiers)]
        private int m_ConsultationConferenceModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.ShiftNavigationItemsActive)]
        private bool m_ShiftNavigationItemsActive = false;

        [ATRegistryUnit(CHotkeys.Constants.ShiftNavigationItemsKey)]
        private int m_ShiftNavigationItemsKey = (int)Key.F12;

        [ATRegistryUnit(CHotkeys.Constants.ShiftNavigationItemsModifiers)]
        private int m_ShiftNavigationItemsModifiers = (int)ModifierKeys.Alt;

        [ATRegistryUnit(CHotkeys.Constants.TeamDeskAvailableNotAvailableActive)]
        private bool m_TeamDeskAvailableNotAvailableActive = false;

        [ATRegistryUnit(CHotkeys.Constants.TeamDeskAvailableNotAvailableKey)]
        private int m_TeamDeskAvailableNotAvailableKey = (int)Key.F6;

        [ATRegistryUnit(CHotkeys.Constants.TeamDeskAvailableNotAvailableModifiers)]
        private int m_TeamDeskAvailableNotAvailableModifiers = (int)ModifierKeys.None;

        [ATRegistryUnit(CHotkeys.Constants.TeamDeskWrapUpActive)]
        private bool m_TeamDeskWrapUpActive = false;

        [ATRegistryUnit(CHotkeys.Constants.TeamDeskWrapUpKey)]
        private int m_TeamDeskWrapUpKey = (int)Key.F7;

        [ATRegistryUnit(CHotkeys.Constants.TeamDeskWrapUpModifiers)]
        private int m_TeamDeskWrapUpModifiers = (int)ModifierKeys.None;

        #endregion Variables

        #region ClientConfig Export

        /// <summary>
        /// Exports settings into a_configuration as strings under a_prefix plus the path. With the
        /// default prefix, Commander.AutoStart = false becomes "ct/Commander/AutoStart" = "False".
        /// Entries are set through the indexer, so existing keys are overwritten and nothing is
        /// removed. Only the properties written below are exported, followed by any extended
        /// settings.
        /// </summary>
        public void CopyToClientConfig(Dictionary<string, string> a_configuration, string a_prefix = null)
        {
            // A null dictionary throws here, whereas CopyFromClientConfig simply returns on null.
            if (a_configuration == null) { throw new ArgumentNullException(nameof(a_configuration)); }
            // Only null selects the default prefix. An empty string is kept, giving bare keys such
            // as "Commander/AutoStart", which is the form CopyFromClientConfig looks up.
            if (a_prefix == null)
            {
                a_prefix = "ct/";
            }

            //System
            a_configuration[a_prefix + CCommander.Constants.AutoStart] = this.Commander.AutoStart.ToString();
            // bool.ToString yields "True" or "False" with a capital first letter, the form every
            // flag in this method is written in.
            a_configuration[a_prefix + CCommander.Constants.AutoStartAndQuitWithGroupwareClient] = this.Commander.AutoStartAndQuitWithGroupwareClient.ToString();
            a_configuration[a_prefix + CCommander.Constants.ReplaceOSPhoneDialer] = this.Commander.ReplaceOSPhoneDialer.ToString();
            a_configuration[a_prefix + CCommander.Constants.BringToFrontOnPhoneCall] = this.Commander.BringToFrontOnPhoneCall.ToString();
            a_configuration[a_prefix + CCommander.Constants.ShowToastOnPhoneCall] = this.Commander.ShowToastOnPhoneCall.ToString();
            // Written as the enum's underlying number rather than its name, matching the GetInt
            // call in CopyFromClientConfig.
            a_configuration[a_prefix + CCommander.Constants.ChatBehaviour] = ((int)this.Commander.ChatBehaviour).ToString();
            // Copied with no ToString call, so the property's string, null included, becomes the
            // entry's value.
            a_configuration[a_prefix + CCommander.Constants.NotificationSound] = this.Commander.NotificationSound;

            //Conversations
            a_configuration[a_prefix + CConversations.Constants.PopOut] = this.Conversations.PopOut.ToString();

            //Dashboard
            if (string.IsNullOrWhiteSpace(this.Dashboard.Url))
            {
                // Null, empty and blank Urls fall back to
                // ATGeneralSettingsManager.UrlDashboardDefault, so the dictionary always receives
                // a Dashboard/Url entry. A non-blank Url goes to the else branch and is exported
                // unchanged, surrounding spaces included.
                a_configuration[a_prefix + CDashboard.Constants.Url] = ATGeneralSettingsManager.UrlDashboardDefault;
            }
            else
            {
                a_configuration[a_prefix + CDashboard.Constants.Url] = this.Dashboard.Url;
            }
            a_configuration[a_prefix + CDashboard.Constants.AutoActivateInContactCard] = this.Dashboard.AutoActivateInContactCard.ToString();
            a_configuration[a_prefix + CDashboard.Constants.AutoActivateInConversations] = this.Dashboard.AutoActivateInConversations.ToString();
            a_configuration[a_prefix + CDashboard.Constants.ShowBeforePickup] = this.Dashboard.ShowBeforePickup.ToString();
            
            //Misc
            a_configuration[a_prefix + CMisc.Constants.OfficePresenceIntegrationActive] = this.Misc.OfficePresenceIntegrationActive.ToString();

            //Addressbooks
            a_configuration[a_prefix + CAddressbooks.Constants.PrioritizeLocalAddressbooksHigherThanVDir] = this.Addressbooks.PrioritizeLocalAddressbooksHigherThanVDir.ToString();
            // Both folder flags are exported here, although CopyFromClientConfig does not read
            // them back.
            a_configuration[a_prefix + CAddressbooks.Constants.ConnectToNotesDefaultContactsFolder] = this.Addressbooks.ConnectToNotesDefaultContactsFolder.ToString();
            a_configuration[a_prefix + CAddressbooks.Constants.ConnectToOutlookDefaultContactsFolder] = this.Addressbooks.ConnectToOutlookDefaultContactsFolder.ToString();

            //Navigation bar
            a_configuration[a_prefix + CNavigationBar.Constants.Collapsed] = this.NavigationBar.Collapsed.ToString();

            //Setting pages
            a_configuration[a_prefix + "SettingPages/FaxVisible"] = this.SettingPages.FaxVisible.ToString();
            // These keys are literals, not the CSettingPages constants. FaxVisible is exported as
            // SettingPages/FaxVisible, while its store path is SettingPages/Fax/Visible.
            a_configuration[a_prefix + "SettingPages/GeneralVisible"] = this.SettingPages.GeneralVisible.ToString();
            a_configuration[a_prefix + "SettingPages/HotkeyVisible"] = this.SettingPages.HotkeyVisible.ToString();
            a_configuration[a_prefix + "SettingPages/InstantMessagingVisible"] = this.SettingPages.InstantMessagingVisible.ToString();
            a_configuration[a_prefix + "SettingPages/LoggingVisible"] = this.SettingPages.LoggingVisible.ToString();
            a_configuration[a_prefix + "SettingPages/PresenceVisible"] = this.SettingPages.PresenceVisible.ToString();
            a_configuration[a_prefix + "SettingPages/SmsVisible"] = this.SettingPages.SmsVisible.ToString();
            a_configuration[a_prefix + "SettingPages/TelephonyVisible"] = this.SettingPages.TelephonyVisible.ToString();
            a_configuration[a_prefix + "SettingPages/VoicemailVisible"] = this.SettingPages.VoicemailVisible.ToString();
            a_configuration[a_prefix + "SettingPages/AddressbooksVisible"] = this.SettingPages.AddressbooksVisible.ToString();

            //Hotkeys
            a_configuration[a_prefix + CHotkeys.Constants.BringToFrontActive] = this.Hotkeys.BringToFrontActive.ToString();
            // Key codes and modifier masks are written as decimal text from int.ToString; a stored
            // key code of 5, for instance, becomes "5".
            a_configuration[a_prefix + CHotkeys.Constants.BringToFrontKey] = this.Hotkeys.BringToFrontKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.BringToFrontModifiers] = this.Hotkeys.BringToFrontModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.DialSearchActive] = this.Hotkeys.DialSearchActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.DialSearchKey] = this.Hotkeys.DialSearchKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.DialSearchModifiers] = this.Hotkeys.DialSearchModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.HangupActive] = this.Hotkeys.HangupActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.HangupKey] = this.Hotkeys.HangupKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.HangupModifiers] = this.Hotkeys.HangupModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.PickupActive] = this.Hotkeys.PickupActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.PickupKey] = this.Hotkeys.PickupKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.PickupModifiers] = this.Hotkeys.PickupModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.HoldCallActive] = this.Hotkeys.HoldCallActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.HoldCallKey] = this.Hotkeys.HoldCallKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.HoldCallModifiers] = this.Hotkeys.HoldCallModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.BlindTransferActive] = this.Hotkeys.BlindTransferActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.BlindTransferKey] = this.Hotkeys.BlindTransferKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.BlindTransferModifiers] = this.Hotkeys.BlindTransferModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ConsultationActive] = this.Hotkeys.ConsultationActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ConsultationKey] = this.Hotkeys.ConsultationKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ConsultationModifiers] = this.Hotkeys.ConsultationModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ConsultationConferenceActive] = this.Hotkeys.ConsultationConferenceActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ConsultationConferenceKey] = this.Hotkeys.ConsultationConferenceKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ConsultationConferenceModifiers] = this.Hotkeys.ConsultationConferenceModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ShiftNavigationItemsActive] = this.Hotkeys.ShiftNavigationItemsActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ShiftNavigationItemsKey] = this.Hotkeys.ShiftNavigationItemsKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.ShiftNavigationItemsModifiers] = this.Hotkeys.ShiftNavigationItemsModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.TeamDeskAvailableNotAvailableActive] = this.Hotkeys.TeamDeskAvailableNotAvailableActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.TeamDeskAvailableNotAvailableKey] = this.Hotkeys.TeamDeskAvailableNotAvailableKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.TeamDeskAvailableNotAvailableModifiers] = this.Hotkeys.TeamDeskAvailableNotAvailableModifiers.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.TeamDeskWrapUpActive] = this.Hotkeys.TeamDeskWrapUpActive.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.TeamDeskWrapUpKey] = this.Hotkeys.TeamDeskWrapUpKey.ToString();
            a_configuration[a_prefix + CHotkeys.Constants.TeamDeskWrapUpModifiers] = this.Hotkeys.TeamDeskWrapUpModifiers.ToString();


            //write extended settings
            if (string.IsNullOrEmpty(this.Misc.ExtendedSettingsSerialization) == false)
            {
                // Parsing and writing share one try. Any exception ends the loop silently, so
                // extended entries written before the failure stay in the dictionary and the rest
                // are skipped.
                try
                {
                    // The stored text is first converted to a settings object. The overload taking
                    // that object then yields the key/value pairs that the loop writes.
                    var settings = ATExtendedSettingsFactory.ConvertExtendedSettings(this.Misc.ExtendedSettingsSerialization);
                    foreach (var setting in ATExtendedSettingsFactory.ConvertExtendedSettings(settings))
                    {
                        // Pairs with a null or empty key are skipped. A pair with a null Value is
                        // still written.
                        if (string.IsNullOrEmpty(setting.Key)) continue;

                        // Extended settings are written after the fixed ones, so one whose key
                        // equals a fixed path, such as Commander/AutoStart, replaces the value
                        // exported above.
                        a_configuration[a_prefix + setting.Key] = setting.Value;
                        // A second copy goes under the lower-cased key: "MyKey" yields both
                        // "ct/MyKey" and "ct/mykey". For a key that is already lower case, both
                        // writes hit the same entry. ToLower uses the current culture.
                        a_configuration[a_prefix + setting.Key.ToLower()] = setting.Value;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Imports settings from a_configuration using bare paths with no prefix, so keys must look
        /// like "Hotkeys/Pickup/Key", not "ct/Hotkeys/Pickup/Key". Only the properties assigned
        /// below change. Url, the Available flags, SettingPages, Teamview,
        /// ExtendedSettingsSerialization and the two folder flags keep their current values.
        /// Nothing reaches the m_ fields until Write runs.
        /// </summary>
        public void CopyFromClientConfig(Dictionary<string, string> a_configuration)
        {
            // A null dictionary leaves every property untouched.
            if (a_configuration == null) { return; }

            //Commander
            this.Commander.AutoStart = CCHelper.GetBool(a_configuration, CCommander.Constants.AutoStart, this.Commander.AutoStart);
            // Each lookup passes the property's current value as its default argument.
            this.Commander.AutoStartAndQuitWithGroupwareClient = CCHelper.GetBool(a_configuration, CCommander.Constants.AutoStartAndQuitWithGroupwareClient, this.Commander.AutoStartAndQuitWithGroupwareClient);
            this.Commander.ReplaceOSPhoneDialer = CCHelper.GetBool(a_configuration, CCommander.Constants.ReplaceOSPhoneDialer, this.Commander.ReplaceOSPhoneDialer);
            this.Commander.BringToFrontOnPhoneCall = CCHelper.GetBool(a_configuration, CCommander.Constants.BringToFrontOnPhoneCall, this.Commander.BringToFrontOnPhoneCall);
            this.Commander.ShowToastOnPhoneCall = CCHelper.GetBool(a_configuration, CCommander.Constants.ShowToastOnPhoneCall, this.Commander.ShowToastOnPhoneCall);

            try
            {
                // Unlike the lines around it, the default passed here is InheritFromAdministration
                // rather than the current ChatBehaviour.
                this.Commander.ChatBehaviour = (ATChatBehaviourEnum)CCHelper.GetInt(a_configuration, CCommander.Constants.ChatBehaviour, (int)ATChatBehaviourEnum.InheritFromAdministration);
            }
            catch
            {
                // if deserialization failed, revert to default value
                this.Commander.ChatBehaviour = ATChatBehaviourEnum.InheritFromAdministration;
            }
            // Also uses a fixed default, string.Empty, instead of the current NotificationSound.
            this.Commander.NotificationSound = CCHelper.GetString(a_configuration, CCommander.Constants.NotificationSound, string.Empty);

            //Dashboard
            this.Dashboard.AutoActivateInContactCard = CCHelper.GetBool(a_configuration, CDashboard.Constants.AutoActivateInContactCard, this.Dashboard.AutoActivateInContactCard);
            // Dashboard import covers only the three behaviour flags, each with its current value
            // as the default argument.
            this.Dashboard.AutoActivateInConversations = CCHelper.GetBool(a_configuration, CDashboard.Constants.AutoActivateInConversations, this.Dashboard.AutoActivateInConversations);
            this.Dashboard.ShowBeforePickup = CCHelper.GetBool(a_configuration, CDashboard.Constants.ShowBeforePickup, this.Dashboard.ShowBeforePickup);

            //Conversations
            this.Conversations.PopOut = CCHelper.GetBool(a_configuration, CConversations.Constants.PopOut, this.Conversations.PopOut);

            //Misc
            this.Misc.OfficePresenceIntegrationActive = CCHelper.GetBool(a_configuration, CMisc.Constants.OfficePresenceIntegrationActive, this.Misc.OfficePresenceIntegrationActive);

            //Addressbooks
            this.Addressbooks.PrioritizeLocalAddressbooksHigherThanVDir = CCHelper.GetBool(a_configuration, CAddressbooks.Constants.PrioritizeLocalAddressbooksHigherThanVDir, this.Addressbooks.PrioritizeLocalAddressbooksHigherThanVDir);

            //Navigation bar
            this.NavigationBar.Collapsed = CCHelper.GetBool(a_configuration, CNavigationBar.Constants.Collapsed, this.NavigationBar.Collapsed);

            //Hotkeys
            this.Hotkeys.BringToFrontActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.BringToFrontActive, this.Hotkeys.BringToFrontActive);
            // Imports all 33 hotkey values in the same order as the export, each with its current
            // value as the default argument and with no check that key or modifier numbers are
            // defined enum values.
            this.Hotkeys.BringToFrontKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.BringToFrontKey, this.Hotkeys.BringToFrontKey);
            this.Hotkeys.BringToFrontModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.BringToFrontModifiers, this.Hotkeys.BringToFrontModifiers);
            this.Hotkeys.DialSearchActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.DialSearchActive, this.Hotkeys.DialSearchActive);
            this.Hotkeys.DialSearchKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.DialSearchKey, this.Hotkeys.DialSearchKey);
            this.Hotkeys.DialSearchModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.DialSearchModifiers, this.Hotkeys.DialSearchModifiers);
            this.Hotkeys.HangupActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.HangupActive, this.Hotkeys.HangupActive);
            this.Hotkeys.HangupKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.HangupKey, this.Hotkeys.HangupKey);
            this.Hotkeys.HangupModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.HangupModifiers, this.Hotkeys.HangupModifiers);
            this.Hotkeys.PickupActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.PickupActive, this.Hotkeys.PickupActive);
            this.Hotkeys.PickupKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.PickupKey, this.Hotkeys.PickupKey);
            this.Hotkeys.PickupModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.PickupModifiers, this.Hotkeys.PickupModifiers);
            this.Hotkeys.HoldCallActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.HoldCallActive, this.Hotkeys.HoldCallActive);
            this.Hotkeys.HoldCallKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.HoldCallKey, this.Hotkeys.HoldCallKey);
            this.Hotkeys.HoldCallModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.HoldCallModifiers, this.Hotkeys.HoldCallModifiers);
            this.Hotkeys.BlindTransferActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.BlindTransferActive, this.Hotkeys.BlindTransferActive);
            this.Hotkeys.BlindTransferKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.BlindTransferKey, this.Hotkeys.BlindTransferKey);
            this.Hotkeys.BlindTransferModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.BlindTransferModifiers, this.Hotkeys.BlindTransferModifiers);
            this.Hotkeys.ConsultationActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.ConsultationActive, this.Hotkeys.ConsultationActive);
            this.Hotkeys.ConsultationKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.ConsultationKey, this.Hotkeys.ConsultationKey);
            this.Hotkeys.ConsultationModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.ConsultationModifiers, this.Hotkeys.ConsultationModifiers);
            this.Hotkeys.ConsultationConferenceActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.ConsultationConferenceActive, this.Hotkeys.ConsultationConferenceActive);
            this.Hotkeys.ConsultationConferenceKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.ConsultationConferenceKey, this.Hotkeys.ConsultationConferenceKey);
            this.Hotkeys.ConsultationConferenceModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.ConsultationConferenceModifiers, this.Hotkeys.ConsultationConferenceModifiers);
            this.Hotkeys.ShiftNavigationItemsActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.ShiftNavigationItemsActive, this.Hotkeys.ShiftNavigationItemsActive);
            this.Hotkeys.ShiftNavigationItemsKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.ShiftNavigationItemsKey, this.Hotkeys.ShiftNavigationItemsKey);
            this.Hotkeys.ShiftNavigationItemsModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.ShiftNavigationItemsModifiers, this.Hotkeys.ShiftNavigationItemsModifiers);
            this.Hotkeys.TeamDeskAvailableNotAvailableActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.TeamDeskAvailableNotAvailableActive, this.Hotkeys.TeamDeskAvailableNotAvailableActive);
            this.Hotkeys.TeamDeskAvailableNotAvailableKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.TeamDeskAvailableNotAvailableKey, this.Hotkeys.TeamDeskAvailableNotAvailableKey);
            this.Hotkeys.TeamDeskAvailableNotAvailableModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.TeamDeskAvailableNotAvailableModifiers, this.Hotkeys.TeamDeskAvailableNotAvailableModifiers);
            this.Hotkeys.TeamDeskWrapUpActive = CCHelper.GetBool(a_configuration, CHotkeys.Constants.TeamDeskWrapUpActive, this.Hotkeys.TeamDeskWrapUpActive);
            this.Hotkeys.TeamDeskWrapUpKey = CCHelper.GetInt(a_configuration, CHotkeys.Constants.TeamDeskWrapUpKey, this.Hotkeys.TeamDeskWrapUpKey);
            this.Hotkeys.TeamDeskWrapUpModifiers = CCHelper.GetInt(a_configuration, CHotkeys.Constants.TeamDeskWrapUpModifiers, this.Hotkeys.TeamDeskWrapUpModifiers);
        }

        #endregion ClientConfig Export

        #endregion General
    }
}
