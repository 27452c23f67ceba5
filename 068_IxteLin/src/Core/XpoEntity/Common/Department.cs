/*
 * Persistent tree of departments in table yDepartment. Parent and Children are the two ends of the
 * DepartmentParentChild association, so assigning a department's Parent also places it in that
 * parent's Children collection, and the link is stored in column ParentID.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Common
{
    [PersistentAttribute("yDepartment")]
    public class Department : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region member variables
        private string mName;
        private string mCalculatedPath;
        private Department mParent;
        #endregion

        public Department(Session session)
            : base(session)
        {
        }

        #region properties

        /// <summary>
        /// Stored as given, up to 2000 characters; nothing here builds it from the Parent chain or
        /// updates it when Parent or Name changes.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get{return mCalculatedPath;}
            set{SetPropertyValue("CalculatedPath", ref mCalculatedPath, value);}
        }

        [Size(2000)]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue("Name", ref mName, value); }
        }

        [Association("DepartmentParentChild"), PersistentAttribute("ParentID")]
        public Department Parent
        {
            get { return mParent; }
            set { SetPropertyValue("Parent", ref mParent, value); }
        }

        [Association("DepartmentParentChild", typeof(Department))]
        public XPCollection<Department> Children
        {
            get { return GetCollection<Department>("Children"); }
        }
        #endregion
    }
}
