/*
 * Persistent person record on the shared base object, using auto-properties plus one nullable
 * private licence field. Several properties map to columns with other names, and LicenceType turns
 * the stored licence number into a label.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Common
{
    public class Person : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region members
        /// <summary>
        /// Persisted as column PriorityLicenceType even though the field is private; null means no
        /// licence type is stored.
        /// </summary>
        [PersistentAttribute("PriorityLicenceType")]
        private int? mPriorityLicenceType;
        #endregion

        #region constructors
        public Person(Session session)
            : base(session)
        {
        }
        #endregion

        #region properties

        public string FullName { get; set; }
        public string UserName { get; set; }
        public string JobTitle { get; set; }
        [PersistentAttribute("DepartmentID"), ExplicitLoading]
        public Department Department { get; set; }
        [PersistentAttribute("PrimaryEMailAddress")]
        public string Email { get; set; }
        public string Number { get; set; }
        public bool IsUser { get; set; }
        [PersistentAttribute("IsDeleted")]
        public bool IsArchived { get; set; }

        /// <summary>
        /// Read-only and derived: 0 gives Primary, any other value such as 2 gives Secondary, and
        /// null gives an empty string. The alias lets criteria on LicenceType refer to the private
        /// field.
        /// </summary>
        [PersistentAlias("mPriorityLicenceType")]
        public string LicenceType
        {
            get
            {
                if (mPriorityLicenceType.HasValue
                    && mPriorityLicenceType.Value == 0)
                    return "Primary";
                else if(mPriorityLicenceType.HasValue
                    && mPriorityLicenceType.Value != 0)
                    return "Secondary";
                else
                    return string.Empty;
            }
        }
        #endregion
    }
}
