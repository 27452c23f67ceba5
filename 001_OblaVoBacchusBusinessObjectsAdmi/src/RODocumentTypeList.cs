/*
 * Holds a sortable, searchable read-only list of document types that have no number sequence, each
 * wrapped as an RODocumentType. GetRODocumentTypeList hands a criteria object to the session's
 * GetList. DataPortal_Fetch opens a connection, and Fetch reads one item per matching row,
 * unlocking the list while filling it and relocking it afterwards. Add appends document types
 * built from number sequence assignments and ignores IDs already present.
 */
using System;
using System.Collections.Generic;
using CSLA;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    [System.Serializable()]
    public class RODocumentTypeList : BacchusReadOnlyCollectionBase
    {
        #region Properties

        public RODocumentType this[int index]
        {
            get
            {
                // Returns null instead of throwing when the element at that index is not an
                // RODocumentType.
                return List[index] as RODocumentType;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Compares each element with RODocumentType.Equals, which matches on ID alone; an empty
        /// list gives false.
        /// </summary>
        public bool Contains(RODocumentType item)
        {
            foreach (RODocumentType inItem in this.List)
            {
                if (inItem.Equals(item))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on ID only; Add relies on it to avoid duplicates.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (RODocumentType inItem in this.List)
            {
                if (inItem.ID.Equals(ID))
                    return true;
            }

            return false;
        }

        #endregion

        #region Data Methods

        private RODocumentTypeList()
        {
            AllowSort = true;
            AllowFind = true;
        }

        /// <summary>
        /// Gets the list of document types without a number sequence
        /// </summary>        
        public static RODocumentTypeList GetRODocumentTypeList()
        {
            CriteriaBase crit = new RODocumentTypeList.Criteria();
            object list = Session2.Instance().GetList(crit);
            // The as cast turns any other result type into null.
            return list as RODocumentTypeList;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            RODocumentTypeList.Criteria crit = (RODocumentTypeList.Criteria)criteria;

            using (IDbConnection cnn = CreateConnection())
            {
                // Closing happens in the finally, so a failing Fetch still releases the
                // connection.
                cnn.Open();
                try
                {
                    Fetch(cnn, crit);
                }
                finally
                {
                    cnn.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, RODocumentTypeList.Criteria crit)
        {
            // Must precede List.Add; the finally below locks the list again even if a read throws.
            Locked = false;

            AdoHelper adoHelper = AdoHelper.CreateHelper(Provider);

            using (SafeDataReader reader = new SafeDataReader(adoHelper.ExecuteReader(conn, System.Data.CommandType.Text,
                "SELECT ID, Name, " +
                "CalculatedPath, IsVisible " +
                "from yDocumentType " +
                "WHERE DocumentNumberSequenceID IS NULL")))
            {
                try
                {
                    while (reader.Read())
                    {
                        // The false value is passed to RODocumentType.Fetch as its textBased flag.
                        List.Add(RODocumentType.GetRODocumentType(reader, false));
                    }
                }
                finally
                {
                    reader.Close();
                    Locked = true;
                }
            }
        }

        public void Add(NumberSequenceAssignedItem item)
        {
            Locked = false;

            // The new item's ID is the assigned sequence item's ID, and that ID is what the
            // duplicate check compares.
            RODocumentType documentType = RODocumentType.NewDocumentType(item);
            if (!this.Contains(documentType.ID))
                this.List.Add(documentType);
        }

        #endregion

        #region Nested Classes
        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// Has no fields; it only identifies RODocumentTypeList as the type to fetch.
            /// </summary>
            public Criteria()
                : base(typeof(RODocumentTypeList))
            {
            }

        }
        #endregion
    }
}
