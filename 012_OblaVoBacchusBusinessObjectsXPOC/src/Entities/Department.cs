/*
 * Maps a department to the yDepartment table as an XPO persistent object arranged as a tree. Each
 * department holds one Parent reference, saved in the ParentID column. Children is the other end
 * of the same DepartmentParentChild association. Every setter goes through SetPropertyValue, so
 * XPO sees the change and saves it when the session commits.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    [Persistent("yDepartment")]
    public class Department : Xpo.Common.BaseObject, IDepartment
    {
        private bool _IsVisible;
        private string mName;
        private string mCalculatedPath;
        private Department mParent;

        public Department(Session session) : base(session) { }

        /// <summary>
        /// Path text of up to 2000 characters, stored as given. Nothing in this class recomputes it
        /// when Name or Parent changes.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get
            {
                return mCalculatedPath;
            }
            set
            {
                SetPropertyValue<string>("CalculatedPath", ref mCalculatedPath, value);
            }
        }

        [Size(2000)]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref mName, value);
            }
        }

        /// <summary>
        /// Null marks a root department. XPO keeps the Children of the old and new parent in step
        /// with this reference, because both name the same association.
        /// </summary>
        [Association("DepartmentParentChild"), Persistent("ParentID")]
        public Department Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                SetPropertyValue<Department>("Parent", ref mParent, value);
            }
        }

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                SetPropertyValue<bool>("IsVisible", ref _IsVisible, value);
            }
        }

        /// <summary>
        /// Built on first access by XPO from the departments whose ParentID holds this department's
        /// key.
        /// </summary>
        [Association("DepartmentParentChild", typeof(Department))]
        public XPCollection<Department> Children
        {
            get
            {
                return GetCollection<Department>("Children");
            }
        }
    }
}
