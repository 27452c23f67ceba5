/*
 * A department stored in yDepartment and arranged as a tree. Parent and Children share one
 * association name, so setting a child's Parent places it in that parent's Children collection and
 * the reverse. People lists the persons linked through the PersonReferencesyDepartment
 * association.
 */
namespace IxteLin.Core.XpoEntity.Documents
{
    using DevExpress.Xpo;

    [Persistent("yDepartment")]
    public class Department : DocumentBaseObject
    {
        private string _fCalculatedPath;
        private string _fName;
        private Department fParent;

        public Department(Session session) : base(session) { }

        [Size(2000)]
        public string CalculatedPath
        {
            get { return _fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value); }
        }

        [Size(2000)]
        public string Name
        {
            get { return _fName; }
            set { SetPropertyValue("Name", ref _fName, value); }
        }

        /// <summary>
        /// A null Parent marks a root department. This setter changes only ParentID and does not
        /// recompute CalculatedPath, which stays whatever value was stored.
        /// </summary>
        [Association("yDepartmentReferencesyDepartment"), Persistent("ParentID")]
        public Department Parent
        {
            get { return fParent; }
            set { SetPropertyValue("Parent", ref fParent, value); }
        }

        [Association("yDepartmentReferencesyDepartment", typeof(Department))]
        public XPCollection<Department> Children
        {
            get { return GetCollection<Department>("Children"); }
        }
        [Association("PersonReferencesyDepartment", typeof(Person))]
        public XPCollection<Person> People
        {
            get { return GetCollection<Person>("People"); }
        }
    }
}
