/*
 * A read-only document type reference item that adds an approval template ID to the base fields.
 * It can be built from a reader row, where Fetch reads the extra column by name or by position, or
 * from an editable DocumentType. The ApplyValues overloads carry the template ID along when
 * another read-only item or a DocumentType refreshes this one. GetSelectProperties appends the
 * column to the extended field list so that the column is fetched.
 */
using System;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class RODocumentType : ReferenceItem
	{
		#region Private Constructor

		private RODocumentType() : base (true)
		{
			/* Require use of factory method */ 
		}
		private RODocumentType(RODocumentType fromItem) : base(fromItem) { }
        private RODocumentType(DocumentType fromItem) : base(fromItem) { }

        #endregion

        #region Variables

        /// <summary>
        /// Starts at -1; only Fetch and the two ApplyValues overloads assign it.
        /// </summary>
        int mApprovalTemplateID = -1;

        #endregion
        #region "Methods"
        public string CalculatedPath { get { return mFullName; } }

        public int ApprovalTemplateID { get { return mApprovalTemplateID; } }

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            base.ApplyValues(roObject);
            RODocumentType fromRO = roObject as RODocumentType;
            if (fromRO != null)
            {
                mApprovalTemplateID = fromRO.ApprovalTemplateID;
            }
        }

        /// <summary>
        /// This overload sets the template ID before calling the base, the other overload sets it
        /// after. For an item of neither type, the ID keeps its current value.
        /// </summary>
        public override void ApplyValues(IReferenceItem fromItem)
        {
            RODocumentType fromRO = fromItem as RODocumentType;
            if (fromRO != null)
            {
                mApprovalTemplateID = fromRO.ApprovalTemplateID;
            }
            else if (fromItem is DocumentType)
            {
                mApprovalTemplateID = ((DocumentType)fromItem).ApprovalTemplateID;
            }
            base.ApplyValues(fromItem);
        }
        #endregion

		#region Factory Methods

        internal static RODocumentType GetRODocumentType(SafeDataReader reader, bool textBased)
		{
			RODocumentType returnValue = new RODocumentType();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}
        internal static RODocumentType NewRODocumentType(DocumentType type)
        {
            return new RODocumentType(type);
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);
            if (textBased)
            {
                mApprovalTemplateID = reader.GetInt32("ApprovalTemplateID");
            }
            else
            {
                // Reading by position assumes the appended ApprovalTemplateID column is at index
                // 4, right after the base columns. Reordering the fields in GetSelectProperties
                // would shift it.
                mApprovalTemplateID = reader.GetInt32(4);
            }
        }

        public static FieldCollection GetSelectProperties()
		{
            FieldCollection fieldCollection = GetSelectProperties(typeof(DocumentType).Name, true);  // true with extended properties
            // Added after the base fields, which is what puts it in the position that the
            // non-text-based Fetch reads.
            fieldCollection.Add("DocumentType.ApprovalTemplateID");
            return fieldCollection;
		}
		#endregion
	}
}
