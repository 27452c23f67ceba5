/*
 * Read-only job role built from the current row of a data reader that the caller has already
 * positioned. GetROJobRole creates an empty instance and hands the reader to Fetch, which reads
 * five columns by name or by ordinal and then passes the reader to the base Fetch. Each property
 * getter calls CanReadProperty with its own name before it returns its field.
 */
using System;
using System.Text;
using Csla;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla.Validation;
using Csla.Data;
using System.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class ROJobRole : BacchusReadOnlyBase<ROJobRole>
    {
        /// <summary>
        /// Starts as empty strings and false, so an instance that is never fetched returns these
        /// instead of null.
        /// </summary>
        private string mTitle = string.Empty;
        private string mDescription = string.Empty;
        private string mResponsibilities = string.Empty;
        private bool mIsArchived = false;

                public string Title
        {
            get
            {
                CanReadProperty("Title");
                return mTitle;
            }
        }

        public string Description
        {
            get
            {
                CanReadProperty("Description");
                return mDescription;
            }
        }

        public string Responsibilities
        {
            get
            {
                CanReadProperty("Responsibilities");
                return mResponsibilities;
            }
        }

        public bool IsArchived
        {
            get
            {
                CanReadProperty("IsArchived");
                return mIsArchived;
            }
        }

                protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// The reader is not advanced here, so the caller must already have called Read. With
        /// textBased false the columns must arrive as ID, Title, Description, Responsibilities,
        /// IsArchived at ordinals 0 to 4.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mTitle = reader.GetString("Title");
                mDescription = reader.GetString("Description");
                mResponsibilities = reader.GetString("Responsibilities");
                mIsArchived = reader.GetBoolean("IsArchived");
            }
            else
            {
                SetID(reader.GetInt32(0));
                mTitle = reader.GetString(1);
                mDescription = reader.GetString(2);
                mResponsibilities = reader.GetString(3);
                mIsArchived = reader.GetBoolean(4);
            }

            // Called last, after the ID and all four fields have been set from the same row.
            base.Fetch(reader, textBased);
        }


        internal static ROJobRole GetROJobRole(SafeDataReader reader, bool textBased)
        {
            ROJobRole retVal = new ROJobRole();

            retVal.Fetch(reader, textBased);

            return retVal;
        }
    }
}
