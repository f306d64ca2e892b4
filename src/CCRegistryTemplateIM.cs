using CALBEREL.Atlas;
using CALBEREL.Atlas.Registry;
using CALBEREL.Atlas.Threading;
using System;
using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// This Registry Set defines all UMS IM Template registry structures.
    /// Client can use the registry (Lock/Update etc.) and work will need to assemble regstries from the database
    /// </summary>
    [ATRegistrySet("CCRegistryRootIM", "IM/CFG/General")]
    public class CCRegistryRootIM : ATRegistrySetRoot
    {
    }

    /// <summary>
    /// This Registry Set defines all UMS IM Template registry structures.
    /// Client can use the registry (Lock/Update etc.) and work will need to assemble regstries from the database
    /// </summary>
    [ATRegistrySet("CCRegistryTemplateIM", "")]
    public class CCRegistryTemplateIM : ATRegistrySetArray
    {
        /// <summary>
        /// Contains all keys for registry access (used by clients).
        /// </summary>
        public class Constants
        {
            /// <summary>Root part of the registry (without instance)</summary>
            public const string RootPath = "IM/CFG/General";

            /// <summary>Category to use for registy (for overview pages)</summary>
            public const string Category = "Settings.IMSettings";

            /// <summary>RegistrySet name</summary>
            public const string RegistrySetName = nameof(CCRegistryTemplateIM);

            /// <summary>Key for archive groups chats</summary>
            public const string ArchiveGroupChatsOnly = "Archive/ArchiveGroupChatsOnly";

            /// <summary>Key for archive ended chats</summary>
            public const string ArchiveFinishedChats = "Archive/ArchiveFinishedChats";

            /// <summary>Key for allow user to modify</summary>
            public const string AllowUserToModify = "Archive/AllowUserToModify";

            /// <summary>Key for attachment allowed</summary>
            public const string AttachmentsAllow = "Attachments/Allow";

            /// <summary>Key for attachment maximum size</summary>
            public const string AttachmentsMaxSize = "Attachments/MaxSize";
        }


        /// <summary>Archives completed chats</summary>
        [ATRegistryUnit("Archive/ArchiveFinishedChats", ATRegistryDepartments.Department.Client)]
        public bool m_ArchiveFinishedChats = true;

        /// <summary>Archives only group chats</summary>
        [ATRegistryUnit("Archive/ArchiveGroupChatsOnly", ATRegistryDepartments.Department.Client)]
        public bool m_ArchiveGroupChatsOnly = true;

        /// <summary>is it allowed for user to modify archive settings</summary>
        [ATRegistryUnit("Archive/AllowUserToModify", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AllowUserToModify = true;

        /// <summary>Attachment is allowed</summary>
        [ATRegistryUnit("Attachments/Allow", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public bool m_AttachmentsAllow = true;

        /// <summary>Attachment max size in megabyte</summary>
        [ATRegistryUnit("Attachments/MaxSize", ATRegistryDepartments.Department.Client, ReadOnly = true)]
        public int m_AttachmentsMaxSize = 10;

        /// <summary>Archives completed chats</summary>
        public bool ArchiveFinishedChats { get; set; }

        /// <summary>Archives only group chats</summary>
        public bool ArchiveGroupChatsOnly { get; set; }

        /// <summary>is it allowed for user to modify archive settings</summary>
        public bool AllowUserToModify { get; set; }

        /// <summary>Attachment is allowed</summary>
        public bool AttachmentsAllow { get; set; }

        /// <summary>Attachment max size in megabyte</summary>
        public int AttachmentsMaxSize { get; set; }

        /// <summary>Read lock for template data</summary>
        private static readonly ATIndexedReaderWriterLockSlim s_lock = new ATIndexedReaderWriterLockSlim();

        /// <summary>
        /// Copy the registry fields that were read into the properties
        /// </summary>
        private void AfterDBRead()
        {
            // The fields carry initializers, so an instance that is never read still copies the
            // same defaults that the constructor sets.
            ArchiveFinishedChats = m_ArchiveFinishedChats;
            ArchiveGroupChatsOnly = m_ArchiveGroupChatsOnly;
            AllowUserToModify = m_AllowUserToModify;
            AttachmentsAllow = m_AttachmentsAllow;
            AttachmentsMaxSize = m_AttachmentsMaxSize;
        }

        /// <summary>
        /// Copy the properties into the registry fields that are written
        /// </summary>
        private void BeforeDBWrite()
        {
            // The properties are copied into the registry fields first because base.Write persists
            // the fields and not the properties.
            m_ArchiveFinishedChats = ArchiveFinishedChats;
            m_ArchiveGroupChatsOnly = ArchiveGroupChatsOnly;
            m_AllowUserToModify = AllowUserToModify;
            m_AttachmentsAllow = AttachmentsAllow;
            m_AttachmentsMaxSize = AttachmentsMaxSize;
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
            // The per-owner reader lock lets concurrent reads of one tenant proceed, but it
            // excludes a write for that tenant while the fields are being loaded and copied.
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
            // Writes for the same owner are serialized, and readers of that owner wait until the
            // fields are copied and saved.
            s_lock.ExecuteInWriterLock(a_ownerGuid.ToString(), () =>
            {
                BeforeDBWrite();
                base.Write(a_ownerGuid);
            });
        }

        /// <summary>Ctor</summary>
        public CCRegistryTemplateIM()
            : base()
        {
            // These defaults repeat the field initializers so that properties and fields agree
            // before the first read.
            ArchiveFinishedChats = true;
            ArchiveGroupChatsOnly = true;
            AllowUserToModify = true;
            AttachmentsAllow = true;
            AttachmentsMaxSize = 10;
        }

        /// <summary>Puts all Tempate registry data into client configuration.</summary>
        public void CopyToClientConfig(Dictionary<string, string> a_configuration)
        {
            if (a_configuration == null)
            {
                throw new ArgumentNullException(nameof(a_configuration));
            }

            // Keys get the "im/" prefix plus the slash-separated registry key, for example
            // "im/Archive/ArchiveFinishedChats". Values are written with ToString, so booleans
            // become "True" or "False" and the size is in megabytes.
            a_configuration["im/" + Constants.ArchiveFinishedChats] = ArchiveFinishedChats.ToString();
            a_configuration["im/" + Constants.ArchiveGroupChatsOnly] = ArchiveGroupChatsOnly.ToString();
            a_configuration["im/" + Constants.AllowUserToModify] = AllowUserToModify.ToString();
            a_configuration["im/" + Constants.AttachmentsAllow] = AttachmentsAllow.ToString();
            a_configuration["im/" + Constants.AttachmentsMaxSize] = AttachmentsMaxSize.ToString();
        }


        /// <summary>
        /// Take (a subset of) the incoming client configuration and transfer content to member variables.
        /// Subset is limited to client config information that can be modified by users or administrators, for example
        /// </summary>
        public void CopyFromClientConfig(Dictionary<string, string> a_configuration)
        {
            // A null dictionary leaves every value unchanged, unlike CopyToClientConfig, which
            // throws on null.
            if (a_configuration == null)
            {
                return;
            }
            // Only the two archive flags are taken in, and each falls back to its current value
            // when the key is absent. The lookup keys are those that CopyToClientConfig writes,
            // with the "im/" prefix or else without it.
            ArchiveFinishedChats = a_configuration.GetBool("im/" + Constants.ArchiveFinishedChats, a_configuration.GetBool(Constants.ArchiveFinishedChats, ArchiveFinishedChats));
            ArchiveGroupChatsOnly = a_configuration.GetBool("im/" + Constants.ArchiveGroupChatsOnly, a_configuration.GetBool(Constants.ArchiveGroupChatsOnly, ArchiveGroupChatsOnly));
        }
    }
}
