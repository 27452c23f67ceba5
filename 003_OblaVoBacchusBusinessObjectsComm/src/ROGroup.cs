/*
 * Holds a read-only group with an ID and a name, created either from a reader row through
 * GetROGroup or from an editable Group through NewROGroup. GetSelectProperties lists the ID and
 * then the name, sorted by name, and positional Fetch reads those two columns in that order.
 * ApplyValues(Group) lets an ROGroup that is already held take a changed name from the matching
 * Group and announce it with an EndUpdate notification.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using QueryBuilder = OblaVo.QueryBuilder;
using cslavalid = Csla.Validation;
using cslabase = Csla;
using CSLA.Data;
using System.Security;
using System.Security.Cryptography;
using Csla.Core;
using csla = Csla;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class ROGroup : BacchusReadOnlyBase, IReferenceItem
    {
        #region ROGroup Members

        private string mName = string.Empty;

        #endregion

        #region Constructor

        private ROGroup() { }

        #endregion
        #region Business Properties

        public string Name
        {
            get { return this.mName; }
        }
        #endregion

        #region IReferenceItem Members


        public string FullName
        {
            get { return this.mName; }
        }

        public bool IsHierarchical
        {
            get { return false; }
        }

        public int ParentID
        {
            get
            {
                return -1;
            }
        }

        public bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public void ApplyValues(IReferenceItem fromItem)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Methods

        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            QueryBuilder.FieldCollection fields = new QueryBuilder.FieldCollection();
            fields.Add(new QueryBuilder.Field("Group.ID"));
            // Sorting ascending by name returns groups alphabetically to whatever builds the query
            // from this list.
            fields.Add(new QueryBuilder.Field("Group.Name", QueryBuilder.Order.Ascending));
            return fields;
        }

        /// <summary>
        /// Copies only the name from another ROGroup; a null argument or a different type is
        /// ignored.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            ROGroup roGroup = (roObject as ROGroup);
            if (roGroup != null)
            {
                mName = roGroup.Name;
            }
        }

        /// <summary>
        /// Updates only when the IDs match; for example, Group 5 applied to ROGroup 7 changes
        /// nothing and raises no event. A null group throws when its ID is read.
        /// </summary>
        internal void ApplyValues(Group group)
        {
            if (ID == group.ID)
            {
                mName = group.Name;
                // Raised after the name is set, so listeners see the new value.
                NotifyEvent("EndUpdate", this);
            }
        }

        internal static ROGroup GetROGroup(SafeDataReader reader, bool textBased)
        {
            ROGroup group = new ROGroup();
            group.Fetch(reader, textBased);

            return group;
        }

        /// <summary>
        /// Builds the copy in memory with no database call, taking the ID and name from the
        /// editable group.
        /// </summary>
        internal static ROGroup NewROGroup(Group group)
        {
            ROGroup roGroup = new ROGroup();
            roGroup.SetID(group.ID);
            roGroup.mName = group.Name;

            return roGroup;
        }

        /// <summary>
        /// Gets it's own properties from the dataReader
        /// </summary>
        /// <param name="reader">Data Reader </param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
            }
            else
            {
                // Index 0 is the ID and index 1 the name, as GetSelectProperties orders them.
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
            }
        }


        #endregion

        #region IReferenceItem Members

        public string FriendlyName
        {
            get { return this.FullName; }
        }
        #endregion
    }
}
