/*
 * Stores a tree of areas of standard as rows of the yAreaOfStandard table, each row pointing to
 * its parent through the ParentID column. The Parent reference and yAreaOfStandardCollection share
 * one association name, so XPO treats them as the two ends of one self-referencing link. The
 * children of a row are the rows whose Parent is that row, and a row with no Parent sits at the
 * top. Every property goes through SetPropertyValue, so XPO sees each change and marks the object
 * modified.
 */
using System;
using DevExpress.Xpo;


namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("yAreaOfStandard")]
    public class AreaOfStandard : XPLiteObject
    {
        int fID;
        DateTime fDateCreated;
        /// <summary>
        /// Key(true) has the database generate the ID when the row is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        AreaOfStandard fParent;
        [Persistent("ParentID"), Association("yAreaOfStandardReferencesyAreaOfStandard")]
        public AreaOfStandard Parent
        {
            get { return fParent; }
            set { SetPropertyValue<AreaOfStandard>("Parent", ref fParent, value); }
        }

        string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        public DateTime DateCreated
        {
            get { return fDateCreated; }
            set { SetPropertyValue<DateTime>("DateCreated", ref fDateCreated, value); }
        }

        string fCalculatedPath;
        [Size(2000)]
        public string CalculatedPath
        {
            get { return fCalculatedPath; }
            set { SetPropertyValue<string>("CalculatedPath", ref fCalculatedPath, value); }
        }

        int fSortOrder;
        public int SortOrder
        {
            get { return fSortOrder; }
            set { SetPropertyValue<int>("SortOrder", ref fSortOrder, value); }
        }

        bool fIsVisible;
        public bool IsVisible
        {
            get { return fIsVisible; }
            set { SetPropertyValue<bool>("IsVisible", ref fIsVisible, value); }
        }

        /// <summary>
        /// The creator is held as a plain number rather than a Person reference, so no related
        /// object is loaded with the row. The Indexed attribute adds an index named Person on this
        /// column.
        /// </summary>
        int fCreatedByPersonID;
        [Indexed(Name = "Person")]
        public int CreatedByPersonID
        {
            get { return fCreatedByPersonID; }
            set { SetPropertyValue<int>("CreatedByPersonID", ref fCreatedByPersonID, value); }
        }
        /// <summary>
        /// Children of this row, meaning all rows whose Parent is this row. GetCollection fetches
        /// them on first access and keeps them in step with the Parent end of the same association.
        /// </summary>
        [Association("yAreaOfStandardReferencesyAreaOfStandard", typeof(AreaOfStandard))]
        public XPCollection<AreaOfStandard> yAreaOfStandardCollection
        {
            get { return GetCollection<AreaOfStandard>("yAreaOfStandardCollection"); }
        }

        public AreaOfStandard(Session session) : base(session) { }
    }
}
