/*
 * Persists a tree of standard areas in the yAreaOfStandard table. Each row points to its parent
 * through ParentID and sees its direct children through yAreaOfStandardCollection, and both ends
 * share one association name. Every setter goes through SetPropertyValue, so XPO records only real
 * changes and raises change notifications.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
    
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("yAreaOfStandard")]
    public class AreaOfStandard : XPLiteObject
    {
        private int fID;
        /// <summary>
        /// Key(true) lets XPO generate the ID when the object is saved, so ID stays at its default
        /// of 0 until then.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        /// <summary>
        /// A null parent marks a root area. Because yAreaOfStandardCollection uses the same
        /// association name, XPO keeps both sides in step when this is set.
        /// </summary>
        private AreaOfStandard fParentID;
        [Association("yAreaOfStandardReferencesyAreaOfStandard"), ReportBrowsable(false)]
        public AreaOfStandard ParentID
        {
            get { return fParentID; }
            set { SetPropertyValue<AreaOfStandard>("ParentID", ref fParentID, value); }
        }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        private DateTime fDateCreated;
        public DateTime DateCreated
        {
            get { return fDateCreated; }
            set { SetPropertyValue<DateTime>("DateCreated", ref fDateCreated, value); }
        }

        private string fCalculatedPath;
        /// <summary>
        /// Size(2000) makes the mapped column 2000 characters wide, ten times the width of Name.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return fCalculatedPath; }
            set { SetPropertyValue<string>("CalculatedPath", ref fCalculatedPath, value); }
        } 

        private int fSortOrder;
        public int SortOrder
        {
            get { return fSortOrder; }
            set { SetPropertyValue<int>("SortOrder", ref fSortOrder, value); }
        }

        private bool fIsVisible;
        public bool IsVisible
        {
            get { return fIsVisible; }
            set { SetPropertyValue<bool>("IsVisible", ref fIsVisible, value); }
        }

        private int fCreatedByPersonID;
        /// <summary>
        /// Only the person's ID is stored, not a reference, so no association ties it to a Person
        /// object. The column is indexed under the name Person.
        /// </summary>
        [Indexed(Name="Person")]
        public int CreatedByPersonID
        {
            get { return fCreatedByPersonID; }
            set { SetPropertyValue<int>("CreatedByPersonID", ref fCreatedByPersonID, value); }
        }
        
        /// <summary>
        /// GetCollection loads this lazily on first access. Adding an area here sets that area's
        /// ParentID to this object.
        /// </summary>
        [Association("yAreaOfStandardReferencesyAreaOfStandard", typeof(AreaOfStandard)), ReportBrowsable(false)]
        public XPCollection<AreaOfStandard> yAreaOfStandardCollection
        {
            get { return GetCollection<AreaOfStandard>("yAreaOfStandardCollection"); }
        }

        public AreaOfStandard(Session session) : base(session) { }
    }
}
