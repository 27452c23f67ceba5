/*
 * Declares DevExpress XPO persistent classes for deputies, group and role membership, permissions,
 * list metadata, reports, titles, countries and customers, each bound to the Session passed into
 * its constructor. Classes deriving from XPLiteObject declare their own key, either a plain int or
 * a composite key struct whose members are exposed through PersistentAlias properties read with
 * EvaluateAlias. Field-backed properties write through SetPropertyValue so XPO is told of each
 * change, while auto-properties are plain storage. Some tables are reached by two classes:
 * StaticGroupListItem and StaticRole both address the StaticRole table, and
 * StaticGroupListItemPersonId and PersonStaticRole both address xPersonStaticRole through its
 * StaticRoleID and PersonID columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    // Entities/Deputy.cs
    public class Deputy : XPLiteObject
    {
        public Deputy(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Key without an argument does not auto-generate, so ID must be assigned before the object
        /// is saved.
        /// </summary>
        [Key]
        public int ID { get; set; }

        public int DeputorID { get; set; }
        public int DeputeeID { get; set; }
        public int SecurableObjectTypeID { get; set; }
        public int SecurableCommandID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    // Entities/StaticGroupListItem.cs
    [Persistent("StaticRole")]
    public class StaticGroupListItem : GroupListItem, IGroupListItem
    {
        /// <summary>
        /// Backs ADGroup, which is stored in the MapsToADGroup column of the StaticRole table.
        /// </summary>
        private string _ADGroup;
        private XPCollection<StaticGroupListItemPersonId> mUsersClientSide;

        public StaticGroupListItem(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Always false and not stored; DynamicGroupListItem returns true, which lets
        /// IGroupListItem callers tell the two kinds apart.
        /// </summary>
        [NonPersistent]
        public bool IsDynamic
        {
            get { return false; }
        }

        [Persistent("MapsToADGroup")]
        public string ADGroup
        {
            get { return _ADGroup; }
            set { SetPropertyValue("ADGroup", ref _ADGroup, value); }
        }

        /// <summary>
        /// The association name matches the GroupListItem member of StaticGroupListItemPersonIdKey,
        /// which is how XPO finds the link rows for this group.
        /// </summary>
        [Association("StaticGroupListItem-StaticGroupListItemPersonId", typeof (StaticGroupListItemPersonId)),
         DevExpress.Xpo.DelayedAttribute(false)]
        public XPCollection<StaticGroupListItemPersonId> Users
        {
            get
            {
                // When IsClientSide is false the XPO association collection is returned; otherwise
                // the list built locally by UsersClientSide is used.
                if (!IsClientSide)
                    return GetCollection<StaticGroupListItemPersonId>("Users");

                return UsersClientSide;
            }
        }

        /// <summary>
        /// Builds a new link object in this object's session whose composite key pairs this group
        /// with the given person; it is only used to fill the client-side list.
        /// </summary>
        private StaticGroupListItemPersonId CreateStaticGroupListItemPersonId(PersonId personId)
        {
            return new StaticGroupListItemPersonId(base.Session)
            {
                Key = new StaticGroupListItemPersonIdKey
                {
                    GroupListItem = this,
                    PersonId = personId,
                }
            };
        }

        /// <summary>
        /// Built on first read and cached in mUsersClientSide, so later reads return the same list
        /// even if link rows change afterwards.
        /// </summary>
        [NonPersistent]
        private XPCollection<StaticGroupListItemPersonId> UsersClientSide
        {
            get
            {
                if (mUsersClientSide != null)
                {
                    return mUsersClientSide;
                }

                // Joins link rows to Person rows on the person ID, keeping only rows whose group
                // ID equals this ID; the first ToList runs the query, then each matched person is
                // wrapped in a fresh link object rather than the loaded row. For example, with ID
                // 5 and two xPersonStaticRole rows for role 5 whose persons exist, two new link
                // objects result.
                var staticGroupListItemPersonIds = (from keys in new XPQuery<StaticGroupListItemPersonId>(Session)
                                                    join person in new XPQuery<PersonId>(Session) on keys.PersonId.ID equals person.ID
                                                    where keys.GroupListItem.ID == this.ID
                                                    select new
                                                    {
                                                        person,
                                                        keys
                                                    }).ToList().Select(p => CreateStaticGroupListItemPersonId(p.person)).ToList();

                // Passing false disables loading, so this collection never queries the database
                // and holds only the items added below.
                mUsersClientSide = new XPCollection<StaticGroupListItemPersonId>(Session, false);

                // With no matches the empty collection is still cached, so the query is not
                // repeated on later reads.
                if (staticGroupListItemPersonIds.Any())
                {
                    mUsersClientSide.AddRange(staticGroupListItemPersonIds);
                }

                return mUsersClientSide;
            }
        }
    }

    // Entities/Filter.cs
    public class Filter : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        public Filter(Session session) : base(session) { }

        /// <summary>
        /// Nullable, so a filter row may carry no person at all.
        /// </summary>
        public int? PersonID { get; set; }

        public int Module { get; set; }
        public int Context { get; set; }
        /// <summary>
        /// Kept as raw text; nothing in this class parses or checks it.
        /// </summary>
        public string Criteria { get; set; }
    }

    // Entities/DynamicGroupListItem.cs
    [Persistent("DynamicRole")]
    public class DynamicGroupListItem : GroupListItem, IGroupListItem
    {
        private int _SecurableObjectType;

        public DynamicGroupListItem(Session session)
            : base(session)
        {
        }

        [NonPersistent]
        public bool IsDynamic
        {
            get { return true; }
        }

        /// <summary>
        /// Always empty and not stored; the setter discards any value, so dynamic roles never map
        /// to a directory group.
        /// </summary>
        [NonPersistent]
        public string ADGroup
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Stored as a plain int column through SetPropertyValue.
        /// </summary>
        public int SecurableObjectType
        {
            get { return _SecurableObjectType; }
            set { SetPropertyValue("SecurableObjectType", ref _SecurableObjectType, value); }
        }
    }

    // Entities/PersonId.cs
    [Persistent("Person")]
    public class PersonId : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        /// <summary>
        /// Maps the Person table with only the base members, giving a lightweight reference for the
        /// link key below.
        /// </summary>
        public PersonId(Session session) : base(session) { }
    }

    // Entities/StaticGroupListItemPersonIdKey.cs
    public struct StaticGroupListItemPersonIdKey
    {
        /// <summary>
        /// Stored as StaticRoleID; the association name pairs this member with
        /// StaticGroupListItem.Users.
        /// </summary>
        [Persistent("StaticRoleID")]
        [Association("StaticGroupListItem-StaticGroupListItemPersonId")]
        public StaticGroupListItem GroupListItem { get; set; }

        [Persistent("PersonID")]
        public PersonId PersonId { get; set; }
    }

    // Entities/StaticGroupListItemPersonId.cs
    [Persistent("xPersonStaticRole")]
    public class StaticGroupListItemPersonId : XPLiteObject
    {
        /// <summary>
        /// The whole struct is the composite key, so each link row is identified by its
        /// StaticRoleID and PersonID pair.
        /// </summary>
        [Key, Persistent]
        public StaticGroupListItemPersonIdKey Key;

        public StaticGroupListItemPersonId(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Read-only view of the key member; EvaluateAlias evaluates the alias expression against
        /// this object.
        /// </summary>
        [PersistentAlias("Key.GroupListItem")]
        public StaticGroupListItem GroupListItem
        {
            get { return (StaticGroupListItem)EvaluateAlias("GroupListItem"); }
        }

        [PersistentAlias("Key.PersonId")]
        public PersonId PersonId
        {
            get { return (PersonId)EvaluateAlias("PersonId"); }
        }
    }

    // Entities/GroupListItem.cs
    [NonPersistent]
    public abstract class GroupListItem : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        /// <summary>
        /// Declared on a NonPersistent abstract base, so Name and Description are stored as columns
        /// of each concrete subclass's own table.
        /// </summary>
        private string _Name;
        private string _Description;

        public GroupListItem(Session session)
            : base(session)
        {
        }

        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        public string Description
        {
            get { return _Description; }
            set { SetPropertyValue("Description", ref _Description, value); }
        }
    }

    // Entities/ListMetadata.cs
    [Persistent("ListRegister")]
    public class ListMetadata : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        /// <summary>
        /// Fields are persisted directly under these column names; nothing in this class assigns
        /// them, so their values come from loaded rows.
        /// </summary>
        [Persistent("FetchContext")] private string _FetchContext;
        [Persistent("Columns")] private string _Columns;
        [Persistent("SearchableColumns")] private string _SearchableColumns;
        [Persistent("DisplayColumn")] private string _DisplayColumn;
        [Persistent("SelectColumns")] private string _SelectColumns;
        [Persistent("IsHierarchical")] private bool _IsHierarchical;
        [Persistent("TableName")] private string _TableName;
        [Persistent("DisplayName")] private string _DisplayName;

        public ListMetadata(Session session) : base(session) { }

        /// <summary>
        /// Aliasing each read-only property to its field lets criteria and queries use the public
        /// name.
        /// </summary>
        [PersistentAlias("_DisplayName")]
        public string DisplayName { get { return _DisplayName; } }
        [PersistentAlias("_TableName")]
        public string TableName { get { return _TableName; } }
        [PersistentAlias("_FetchContext")]
        public string FetchContext { get { return _FetchContext; } }
        [PersistentAlias("_Columns")]
        public string[] Columns
        {
            get
            {
                // A null column gives null; otherwise the text is split on commas with no
                // trimming, so "Name, Code" yields "Name" and " Code", and an empty string yields
                // one empty entry. Each read returns a new array.
                if (_Columns == null)
                    return null;
                return _Columns.Split(',');
            }
        }
        [PersistentAlias("_SearchableColumns")]
        public string[] SearchableColumns
        {
            get
            {
                if (_SearchableColumns == null)
                    return null;
                // Same splitting rules as Columns: null stays null and no entry is trimmed.
                return _SearchableColumns.Split(',');
            }
        }
        [PersistentAlias("_IsHierarchical")]
        public bool IsHierarchical { get { return _IsHierarchical; } }
        [PersistentAlias("_SelectColumns")]
        public string SelectColumns { get { return _SelectColumns; } }
        [PersistentAlias("_DisplayColumn")]
        public string DisplayColumn { get { return _DisplayColumn; } }
    }

    // Entities/Permission.cs
    public class Permission : XPLiteObject, IPermission
    {
        public Permission(Session session) : base(session) { }

        [Key(true)]
        public int ID { get; set; }
        public int ObjectFunctionID { get; set; }
        public int RoleType { get; set; }
        /// <summary>
        /// The three AppliesTo references are nullable, so a permission row may target a dynamic
        /// role, a person, a static role, or leave any of them empty.
        /// </summary>
        public int? AppliesToDynamicRoleID { get; set; }
        public int? AppliesToPersonID { get; set; }
        public int? AppliesToStaticRoleID { get; set; }
        public int? SecurableObjectTypeID { get; set; }

        /// <summary>
        /// Unlimited size maps StateDef to an unbounded text column.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string StateDef { get; set; }

    }

    // Entities/PermissionExtensions.cs
    public static class PermissionExtensions
    {
        /// <summary>
        /// Creates a new Permission in targetSession with every field copied, ID included; the
        /// source is left unchanged and nothing is saved here.
        /// </summary>
        public static Permission CopyToSession(this Permission source, Session targetSession)
        {
            return new Permission(targetSession)
            {
                ID = source.ID,
                ObjectFunctionID = source.ObjectFunctionID,
                RoleType = source.RoleType,
                AppliesToDynamicRoleID = source.AppliesToDynamicRoleID,
                AppliesToPersonID = source.AppliesToPersonID,
                AppliesToStaticRoleID = source.AppliesToStaticRoleID,
                SecurableObjectTypeID = source.SecurableObjectTypeID,
                StateDef = source.StateDef
            };
        }
    }

    // Entities/ModuleAttachmentOption.cs
    public class ModuleAttachmentOption : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        private bool _fForceEmbed;
        private ModuleKey _fModuleKey;

        public ModuleAttachmentOption(Session session) : base(session) { }
        
        /// <summary>
        /// Stored through SetPropertyValue like ForceEmbed, so XPO is told of each change.
        /// </summary>
        public ModuleKey ModuleKey
        {
            get { return _fModuleKey; }
            set { SetPropertyValue("ModuleKey", ref _fModuleKey, value); }
        }

        public bool ForceEmbed
        {
            get { return _fForceEmbed; }
            set { SetPropertyValue("ForceEmbed", ref _fForceEmbed, value); }
        }
    }

    // Entities/PersonGroup.cs
    [Persistent("xGroupPerson")]
    public class PersonGroup : XPLiteObject
    {
        /// <summary>
        /// The composite key struct provides the PersonID and GroupID columns;
        /// ReportBrowsable(false) hides the member from report field lists.
        /// </summary>
        [Key, Persistent, ReportBrowsable(false)]
        public PersonGroupKey Key;

        public PersonGroup(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Read-only view of Key.Person, evaluated through the alias.
        /// </summary>
        [PersistentAlias("Key.Person"), ReportBrowsable(false)]
        public Person Person
        {
            get { return (Person)EvaluateAlias("Person"); }
        }

        [PersistentAlias("Key.Group")]
        public Group Group
        {
            get { return (Group)EvaluateAlias("Group"); }
        }
    }

    // Entities/PersonGroupKey.cs
    public struct PersonGroupKey
    {
        [Persistent("PersonID"), ReportBrowsable(false)]
        private Person Person { get; set; }
        [Persistent("GroupID"), ReportBrowsable(false)]
        private Group Group { get; set; }
    }

    // Entities/PersonStaticRole.cs
    [Persistent("xPersonStaticRole")]
    public class PersonStaticRole : XPLiteObject
    {
        /// <summary>
        /// The composite key over PersonID and StaticRoleID; Browsable(false) hides it from
        /// property grids.
        /// </summary>
        [Key, Persistent, System.ComponentModel.Browsable(false)]
        public PersonStaticRoleKey Key;

        public PersonStaticRole(Session session)
            : base(session)
        {
        }

        [PersistentAlias("Key.Person")]
        public Person Person
        {
            get { return (Person)EvaluateAlias("Person"); }
            // Rebuilds the whole key, keeping the current StaticRole read through its alias; with
            // StaticRole R, setting Person to P gives a key of P and R.
            set { Key = new PersonStaticRoleKey { Person = value, StaticRole = StaticRole }; }
        }

        [PersistentAlias("Key.StaticRole")]
        public StaticRole StaticRole
        {
            get { return (StaticRole)EvaluateAlias("StaticRole"); }
            // Same pattern as Person: the current Person is kept and only the role part is
            // replaced.
            set { Key = new PersonStaticRoleKey { Person = Person, StaticRole = value }; }
        }
    }

    // Entities/PersonStaticRoleKey.cs
    public struct PersonStaticRoleKey
    {
        /// <summary>
        /// The association names pair these key members with collections on the other classes, such
        /// as StaticRole.PersonStaticRoles.
        /// </summary>
        [Association("PersonStaticRoleReferencesPerson")]
        [Persistent("PersonID"), System.ComponentModel.Browsable(false)]
        public Person Person { get; set; }

        [Association("PersonStaticRoleReferencesStaticRole")]
        [Persistent("StaticRoleID"), System.ComponentModel.Browsable(false)]
        public StaticRole StaticRole { get; set; }
    }
            
    // Entities/ReportItem.cs
    [OptimisticLocking(true)]
    public class ReportItem : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        private byte[] _binaryStream;
        private int _createdByPersonId;
        private string _title;
        private ModuleKey _moduleKey;
        private OblaVo.Bacchus.BusinessObjects.Common.ReportType _reportType;
        private string _reportStream;
        private int _context;
        private int _paperKind;
        private string _paperName;
        private int _paperWidth;
        private int _paperHeight;
        private int _reportUnit;
        private bool _landscape;

        public ReportItem(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// XPO calls this for newly created objects, not for ones loaded from the database, so
        /// every new report starts with ModuleKey.None.
        /// </summary>
        public override void AfterConstruction()
        {
            ModuleKey = ModuleKey.None;
        }

        /// <summary>
        /// Indexed under the name Person to speed lookups by creator.
        /// </summary>
        [Indexed(Name = "Person")]
        public int CreatedByPersonId
        {
            get { return _createdByPersonId; }
            set { SetPropertyValue("CreatedByPersonID", ref _createdByPersonId, value); }
        }

        /// <summary>
        /// Size(200) limits the column to 200 characters.
        /// </summary>
        [Size(200)]
        public string Title
        {
            get { return _title; }
            set { SetPropertyValue("Title", ref _title, value); }
        }

        public ModuleKey ModuleKey
        {
            get { return _moduleKey; }
            set { SetPropertyValue("ModuleKey", ref _moduleKey, value); }
        }

        public OblaVo.Bacchus.BusinessObjects.Common.ReportType ReportType
        {
            get { return _reportType; }
            set { SetPropertyValue("ReportType", ref _reportType, value); }
        }

        public int Context
        {
            get { return _context; }
            set { SetPropertyValue("Context", ref _context, value); }
        }

        /// <summary>
        /// Delayed means the column is fetched only on first access through
        /// GetDelayedPropertyValue, so loading report lists does not pull the report body.
        /// </summary>
        [Delayed, Size(SizeAttribute.Unlimited)]
        public string ReportStream
        {
            get { return GetDelayedPropertyValue<string>("ReportStream"); }
            set { SetDelayedPropertyValue("ReportStream", value); }
        }

        /// <summary>
        /// Also delayed and unbounded; MemberDesignTimeVisibility(true) keeps it visible in
        /// designers.
        /// </summary>
        [Delayed, Size(SizeAttribute.Unlimited), MemberDesignTimeVisibility(true)]
        public byte[] BinaryStream
        {
            get { return GetDelayedPropertyValue<byte[]>("BinaryStream"); }
            set { SetDelayedPropertyValue("BinaryStream", value); }
        }

        /// <summary>
        /// Page settings are stored as plain ints and flags; this class gives the numbers no
        /// meaning of its own.
        /// </summary>
        public int PaperKind
        {
            get { return _paperKind; }
            set { SetPropertyValue("PaperKind", ref _paperKind, value); }
        }

        [Size(200)]
        public string PaperName
        {
            get { return _paperName; }
            set { SetPropertyValue("PaperName", ref _paperName, value); }
        }

        public int PaperWidth
        {
            get { return _paperWidth; }
            set { SetPropertyValue("PaperWidth", ref _paperWidth, value); }
        }

        public int PaperHeight
        {
            get { return _paperHeight; }
            set { SetPropertyValue("PaperHeight", ref _paperHeight, value); }
        }

        public int ReportUnit
        {
            get { return _reportUnit; }
            set { SetPropertyValue("ReportUnit", ref _reportUnit, value); }
        }

        public bool Landscape
        {
            get { return _landscape; }
            set { SetPropertyValue("Landscape", ref _landscape, value); }
        }
    }

    // Entities/StaticRole.cs
    public class StaticRole : XPLiteObject
    {
        private string name;
        private string description;

        public StaticRole(Session session)
            : base(session)
        {
        }

        [Key(true), Persistent("ID")]
        public int ID { get; set; }
        
        /// <summary>
        /// Auto-property over the same MapsToADGroup column that StaticGroupListItem.ADGroup
        /// writes.
        /// </summary>
        public string MapsToADGroup { get; set; }

        [Size(200)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        [Size(1000)]
        public string Description
        {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        /// <summary>
        /// Lists the PersonStaticRole rows whose key StaticRole points at this role, matched by
        /// association name.
        /// </summary>
        [Association("PersonStaticRoleReferencesStaticRole")]
        public XPCollection<PersonStaticRole> PersonStaticRoles
        {
            get { return GetCollection<PersonStaticRole>("PersonStaticRoles"); }
        }

        /// <summary>
        /// Paired by association name with the member of AccountTemplateStaticRole that carries the
        /// same name.
        /// </summary>
        [Association("AccountTemplateStaticRoleReferencesStaticRole")]
        public XPCollection<AccountTemplateStaticRole> AccountTemplateStaticRoles
        {
            get { return GetCollection<AccountTemplateStaticRole>("AccountTemplateStaticRoles"); }
        }
    }

    // Entities/Title.cs
    [Persistent("zTitle")]
    public class Title : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        private string _Name;
        /// <summary>
        /// Backs IsVisible and is written through SetPropertyValue.
        /// </summary>
        private bool mIsVisible;

        public Title(Session session) : base(session) { }

        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue("IsVisible", ref mIsVisible, value); }
        }
    }

    // Entities/Country.BusinessObject.cs
    [Persistent("zCountry")]
    public class Country : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        private string mName;
        private Person mCreatedByPerson;
        private DateTime mDateCreated;
        private bool mIsVisible;
        private int mSortOrder;

        public Country(Session session) : base(session) { }
        
        [Size(200)]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue("Name", ref mName, value); }
        }

        /// <summary>
        /// The person reference is stored as the CreatedByPersonID foreign key column and indexed
        /// under the name Person.
        /// </summary>
        [Persistent("CreatedByPersonID"), Indexed(Name = "Person")]
        public Person CreatedByPerson
        {
            get { return mCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref mCreatedByPerson, value); }
        }

        /// <summary>
        /// Kept as a plain stored value; nothing in this class fills it in automatically.
        /// </summary>
        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { SetPropertyValue("DateCreated", ref mDateCreated, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue("IsVisible", ref mIsVisible, value); }
        }

        public int SortOrder 
        {
            get { return mSortOrder; }
            set { SetPropertyValue("SortOrder", ref mSortOrder, value); }
        }
    }

    // Entities/Customer.BusinessObject.cs
    [Persistent("yCustomer")]
    public class Customer : OblaVo.Bacchus.Xpo.Common.BaseObject, OblaVo.Bacchus.BusinessObjects.Common.ICustomer
    {
        private int mID;
        private string mName;
        private Customer mParent;
        private Person mCreatedByPerson;
        private Person mAccountManager;
        private DateTime mDateCreated;
        private string mCalculatedPath;
        private int mSortOrder;
        private bool mIsVisible;
        private string mAddress;
        private string mCity;
        private string mPostCode;
        private Country mCountry;
        private string mTelephoneNumber;
        private string mFax;
        private string mWebsiteURL;
        private string mReferenceNumber;
        private DateTime mSince;
        private string mEmail1;
        private string mEmail2;
        private string mEmail3;
        private int mDefaultEmailIndex;
        private string mPrimaryEmailAddress;
        private string mCounty;

        public Customer(Session session) : base(session) { }
        
        [Size(200)]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue<string>("Name", ref mName, value); }
        }

        /// <summary>
        /// Stored as CreatedByPersonID and indexed under the name Person, as in Country.
        /// </summary>
        [Persistent("CreatedByPersonID"), Indexed(Name = "Person")]
        public Person CreatedByPerson
        {
            get { return mCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref mCreatedByPerson, value); }
        }

        /// <summary>
        /// A second person reference, stored in its own AccountManagerID column.
        /// </summary>
        [Persistent("AccountManagerID")]
        public Person AccountManager
        {
            get { return mAccountManager; }
            set { SetPropertyValue("AccountManager", ref mAccountManager, value); }
        }

        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { SetPropertyValue("DateCreated", ref mDateCreated, value); }
        }

        /// <summary>
        /// Only stored here; nothing in this class computes the path from Parent.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return mCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref mCalculatedPath, value); }
        }

        public int SortOrder 
        {
            get { return mSortOrder; }
            set { SetPropertyValue("SortOrder", ref mSortOrder, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue("IsVisible", ref mIsVisible, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public string Address
        {
            get { return mAddress; }
            set { SetPropertyValue("Address", ref mAddress, value); }
        }

        [Size(200)]
        public string City
        {
            get { return mCity; }
            set { SetPropertyValue("City", ref mCity, value); }
        }

        [Size(200)]
        public string PostCode
        {
            get { return mPostCode; }
            set { SetPropertyValue("PostCode", ref mPostCode, value); }
        }

        /// <summary>
        /// The country reference is stored as the CountryID foreign key column.
        /// </summary>
        [Persistent("CountryID")]
        public Country Country
        {
            get { return mCountry; }
            set { SetPropertyValue("Country", ref mCountry, value); }
        }

        [Size(200)]
        public string TelephoneNumber
        {
            get { return mTelephoneNumber; }
            set { SetPropertyValue("TelephoneNumber", ref mTelephoneNumber, value); }
        }

        [Size(200)]
        public string Fax
        {
            get { return mFax; }
            set { SetPropertyValue("Fax", ref mFax, value); }
        }

        [Size(2000)]
        public string WebsiteURL
        {
            get { return mWebsiteURL; }
            set { SetPropertyValue("WebsiteURL", ref mWebsiteURL, value); }
        }

        [Size(20)]
        public string ReferenceNumber
        {
            get { return mReferenceNumber; }
            set { SetPropertyValue("ReferenceNumber", ref mReferenceNumber, value); }
        }

        public DateTime Since
        {
            get { return mSince; }
            set { SetPropertyValue("Since", ref mSince, value); }
        }

        [Size(200)]
        public string Email1
        {
            get { return mEmail1; }
            set { SetPropertyValue("Email1", ref mEmail1, value); }
        }

        [Size(200)]
        public string Email2
        {
            get { return mEmail2; }
            set { SetPropertyValue("Email2", ref mEmail2, value); }
        }

        [Size(200)]
        public string Email3
        {
            get { return mEmail3; }
            set { SetPropertyValue("Email3", ref mEmail3, value); }
        }

        /// <summary>
        /// Stored as a plain int; nothing here ties it to Email1, Email2 or Email3.
        /// </summary>
        public int DefaultEmailIndex 
        {
            get { return mDefaultEmailIndex; }
            set { SetPropertyValue("DefaultEmailIndex", ref mDefaultEmailIndex, value); }
        }

        [Size(200)]
        public string PrimaryEmailAddress
        {
            get { return mPrimaryEmailAddress; }
            set { SetPropertyValue("PrimaryEmailAddress", ref mPrimaryEmailAddress, value); }
        }

        [Size(200)]
        public string County
        {
            get { return mCounty; }
            set { SetPropertyValue("County", ref mCounty, value); }
        }

        /// <summary>
        /// Stored as ParentID; the shared association name pairs it with Children, so a customer's
        /// children are the rows whose ParentID points at it.
        /// </summary>
        [Persistent("ParentID")]
        [Association("CustomerParentChild")]
        public Customer Parent
        {
            get { return mParent; }
            set { SetPropertyValue<Customer>("Parent", ref mParent, value); }
        }

        /// <summary>
        /// GetCollection returns the association collection for the self-referencing
        /// CustomerParentChild link.
        /// </summary>
        [Association("CustomerParentChild", typeof(Customer))]
        public XPCollection<Customer> Children
        {
            get { return base.GetCollection<Customer>("Children"); }
        }
    }
}
