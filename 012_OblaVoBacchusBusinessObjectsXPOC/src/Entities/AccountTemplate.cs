/*
 * Maps account templates and their links to static roles with XPO. AccountTemplate has an integer
 * key, two boolean settings and the collection of link objects on the
 * "AccountTemplateStaticRoleReferencesAccountTemplate" association. Each AccountTemplateStaticRole
 * row is stored in table xAccountTemplateStaticRole and keyed by a struct that holds both
 * references. Its AccountTemplate and StaticRole properties read through persistent aliases into
 * that key.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public class AccountTemplate : XPLiteObject
    {
        public AccountTemplate(Session session) : base(session) { }

        [Key]
        public int ID
        {
            get;
            set;
        }

        public bool ActiveDirectorySecurityIntegrationEnabled
        {
            get;
            set;
        }

        public bool JustInTimeProvisioningForSsoUsersEnabled
        {
            get;
            set;
        }
        
        [Association("AccountTemplateStaticRoleReferencesAccountTemplate")]
        public XPCollection<AccountTemplateStaticRole> AccountTemplateStaticRoles
        {
           get { return GetCollection<AccountTemplateStaticRole>("AccountTemplateStaticRoles"); }
        }
    }

    [Persistent("xAccountTemplateStaticRole")]
    public class AccountTemplateStaticRole : XPLiteObject
    {
        public AccountTemplateStaticRole(Session session) : base(session) { }

        [PersistentAlias("Key.AccountTemplate")]
        public AccountTemplate AccountTemplate
        {
            get { return (AccountTemplate)EvaluateAlias("AccountTemplate"); }
            // Assigns a new key that keeps the current StaticRole, so setting either side replaces
            // the whole composite key.
            set { Key = new AccountTemplateStaticRoleKey() { AccountTemplate = value, StaticRole = StaticRole }; }
        }

        [PersistentAlias("Key.StaticRole")]
        public StaticRole StaticRole
        {
            get { return (StaticRole)EvaluateAlias("StaticRole"); }
            set { Key = new AccountTemplateStaticRoleKey() { AccountTemplate = AccountTemplate, StaticRole = value }; }
        }

        /// <summary>
        /// The composite key; its members are stored as columns AccountTemplateID and StaticRoleID.
        /// </summary>
        [Persistent, Key, Browsable(false)]
        public AccountTemplateStaticRoleKey Key;

        public struct AccountTemplateStaticRoleKey
        {
            [Browsable(false),
            Association("AccountTemplateStaticRoleReferencesAccountTemplate"),
            Persistent("AccountTemplateID")]
            public AccountTemplate AccountTemplate { get; set; }

            [Browsable(false),
            Association("AccountTemplateStaticRoleReferencesStaticRole"),
            Persistent("StaticRoleID")]
            public StaticRole StaticRole { get; set; }
        }
    }
}
