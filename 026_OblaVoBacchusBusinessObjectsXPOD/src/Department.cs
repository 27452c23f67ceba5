/*
 * Maps departments to the yDepartment table as a self-referencing tree. It exposes them through
 * IXpoHierarchicalNode, so shared hierarchy code can walk them without knowing the XPO type.
 * Parent and Children form one association, and People links departments to Person records.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("yDepartment")]
    public class Department : DocumentBaseObject, IXpoHierarchicalNode
    {
        private string _fName;
        public string Name
        {
            get { return _fName; }
            set { SetPropertyValue<string>("Name", ref _fName, value); }
        }

        private string _fCalculatedPath;
        [Size(2000)]
        public string CalculatedPath
        {
            get { return _fCalculatedPath; }
            set { SetPropertyValue<string>("CalculatedPath", ref _fCalculatedPath, value); }
        } 

        /// <summary>
        /// As a persistent alias, Description can be used in server-side criteria and sorting.
        /// EvaluateAlias returns CalculatedPath unchanged, null included.
        /// </summary>
        [PersistentAlias("Iif(CalculatedPath is null, null, CalculatedPath)")]
        public string Description
        {
            get
            {
                return (string) EvaluateAlias("Description");
            }
        }

        private Department _Parent;
        /// <summary>
        /// Persistent("ParentID") keeps the foreign key column named ParentID even though the
        /// property is called Parent. A null Parent means a top-level department.
        /// </summary>
        [Association("Department-Children"), ReportBrowsable(false)]
        [Persistent("ParentID")]
        public Department Parent
        {
            get { return _Parent; }
            set
            {
            SetPropertyValue<Department>("Parent", ref _Parent, value);
            }
        }
        [Association("Department-Children"), ReportBrowsable(false)]
        public XPCollection<Department> Children
        {
            get
            {
                return GetCollection<Department>("Children");
            }
        }

        [Association("PersonReferencesyDepartment", typeof(Person)), ReportBrowsable(false)]
        public XPCollection<Person> People
        {
            get { return GetCollection<Person>("People"); }
        }

        public Department(Session session)
            : base(session)
        {}

        string IXpoHierarchicalNode.Name { get { return Name; } }

        IXpoHierarchicalNode IXpoHierarchicalNode.Parent { get { return Parent; } }

        /// <summary>
        /// XPCollection&lt;Department&gt; converts to IEnumerable&lt;IXpoHierarchicalNode&gt;
        /// through interface covariance, so no copy is made and callers see the live collection.
        /// </summary>
        System.Collections.Generic.IEnumerable<IXpoHierarchicalNode> IXpoHierarchicalNode.Children {
            get {
                return Children;
            } 
        }
    }
}
