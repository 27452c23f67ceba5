using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Read-only document type. It is either fetched from a row or built from an assigned number
    /// sequence item.
    /// </summary>
    [Serializable()]
    public class RODocumentType : ROAssignableItem
    {
        #region Internal Constructors

        private RODocumentType() { }
        #endregion

        #region Public Methods


        /// <summary>
        /// Gives "DocumentType/" plus the ID, for example "DocumentType/42".
        /// </summary>
        public override string ToString()
        {
            return "DocumentType/" + this.mID.ToString();
        }


        /// <summary>
        /// Two document types are equal when their IDs are equal, whatever their names. Null and
        /// other types are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null ||
                (obj as RODocumentType) == null)
            {
                return false;
            }

            return ((base.ID.Equals((obj as RODocumentType).ID)));
        }

        /// <summary>
        /// Routes through object.Equals, so two nulls compare equal and a single null does not
        /// reach Equals.
        /// </summary>
        public static bool operator ==(RODocumentType itemA, RODocumentType itemB)
        {
            return object.Equals(itemA, itemB);
        }

        public static bool operator !=(RODocumentType itemA, RODocumentType itemB)
        {
            return !(itemA == itemB);
        }

        /// <summary>
        /// Hashes the same string that ToString builds. Objects that are equal by ID therefore
        /// share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return ("DocumentType/" + this.mID.ToString()).GetHashCode();
        }
        #endregion

        #region Data Access - Retrieval

        /// <summary>
        /// A negative ID is the default until the constructor sets it.
        /// </summary>
        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public int ID = -1;
            public Criteria(int id)
                : base(typeof(RODocumentType))
            {
                ID = id;
            }
        }


        /// <summary>
        /// Creates a document type from the current row of the given reader
        /// </summary>
        /// <param name="reader">Data Source</param>
        /// <param name="textBased">Passed on to the fetch</param>
        internal static RODocumentType GetRODocumentType(SafeDataReader reader, bool textBased)
        {
            RODocumentType documentType = new RODocumentType();
            documentType.Fetch(reader, textBased);
            
            return documentType;
        }

        #endregion

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {

        }

        /// <summary>
        /// Creates a RODocumentType from the given assigned number sequence item
        /// </summary>
        internal static RODocumentType NewDocumentType(NumberSequenceAssignedItem assignedItem)
        {
            RODocumentType roDocumentType = new RODocumentType();

            //ID in the case of a RODocumentType with a placeholder is a 
            //Assigned NumberSequence, and not the document type itself
            roDocumentType.mID = assignedItem.ID;
            roDocumentType.mName = assignedItem.Name;
            roDocumentType.mDescription = assignedItem.Description;
            roDocumentType.mIsVisible = assignedItem.IsVisible;
           
            return roDocumentType;
        }
    }
}
