/*
 * Holds one user-defined-field-1 entry as a serializable ReferenceItem. It can only be created
 * through its internal factories: one fills a new instance from a data reader, and the other
 * copies an editable DocumentUserDefinedField1. CalculatedPath returns mFullName as it stands.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    using Common;
    using QueryBuilder;
    using System;

    /// <summary>
    /// Objet métier contenant l'ensemble des informations sur
    /// un type de champs utilisateur.
    /// </summary>
    [Serializable()]
    public class RODocumentUserDefinedField1 : ReferenceItem
    {
        #region Business Methods

        /// <summary>
        /// Retourne le chemin absolu de ce type
        /// </summary>
        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #endregion

        #region Constructeurs

        /// <summary>
        /// The constructors are private, so outside code must use the factory methods.
        /// </summary>
        private RODocumentUserDefinedField1()
            : base(true) { }

        private RODocumentUserDefinedField1(RODocumentUserDefinedField1 fromItem)
            : base(fromItem) { }

        private RODocumentUserDefinedField1(DocumentUserDefinedField1 fromItem)
            : base(fromItem) { }

        #endregion

        #region Factory Methods

        internal static RODocumentUserDefinedField1 GetRODocumentUserDefinedField1(CSLA.Data.SafeDataReader reader, bool textBased)
        {
            RODocumentUserDefinedField1 item = new RODocumentUserDefinedField1();
            // Fetch is inherited and receives the reader and textBased flag unchanged.
            item.Fetch(reader, textBased);
            return item;
        }

        internal static RODocumentUserDefinedField1 NewRODocumentUserDefinedField1(DocumentUserDefinedField1 user1)
        {
            // Builds the entry through the base copy constructor, passing the editable field
            // object.
            return new RODocumentUserDefinedField1(user1);
        }

        #endregion

        #region GetSelectProperties

        public static FieldCollection GetSelectProperties()
        {
            // Delegates to the base overload with the "DocumentUserDefinedField1" key and true.
            return GetSelectProperties("DocumentUserDefinedField1", true);
        }

        #endregion

    }
}
