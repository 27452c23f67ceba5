/*
 * Read-only reference list item, built either from a data reader row or by copying an editable
 * ReferenceListItem. Additional column values arrive as one XML string, which
 * PopulateAdditionalData parses into AdditionalColumnRow entries. DisplayValue then returns either
 * Name or the value of the additional column named by mDisplayColumn. GetSelectProperties appends
 * two fields after the base set, and the positional branch of Fetch relies on them being the last
 * two columns of the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists
{
    [Serializable]
    public class ROReferenceListItem : ReferenceItem<ROReferenceListItem>
    {
        #region Constructors & Destructors
        private ROReferenceListItem()
            : base(true)
        {

        }

        private ROReferenceListItem(ROReferenceListItem fromItem)
            : base(fromItem)
        {

        }

        private ROReferenceListItem(ReferenceListItem fromItem)
            : base(fromItem)
        {

        }

        #endregion

        #region Override Methods

        public override void ApplyValues(IReferenceItem fromItem)
        {
            // Both casts assume fromItem is a ReferenceListItem. The raw XML must be copied before
            // PopulateAdditionalData runs, because that method parses mAdditionalDataString.
            this.mAdditionalDataString = ((ReferenceListItem)fromItem).AdditionalColumns;
            this.mDisplayColumn = ((ReferenceListItem)fromItem).DisplayColumn;
            PopulateAdditionalData();
            base.ApplyValues(fromItem);
        }
        #endregion
        #region Members
        string mAdditionalDataString = string.Empty;
        List<AdditionalColumnRow> mAdditionalData = new List<AdditionalColumnRow>();
        /// <summary>
        /// "Name" means the item displays its Name; any other value names an additional column to
        /// display instead.
        /// </summary>
        string mDisplayColumn = "Name";
        #endregion

        #region ISortableReferenceItem Members

        public override bool UseDynamicKey
        {
            get
            {
                // True for every display column other than "Name", such as "Code".
                return mDisplayColumn != "Name";
            }
        }

        public string DisplayValue
        {
            get
            {
                if (mDisplayColumn == "Name")
                    return Name;

                foreach (AdditionalColumnRow acr in mAdditionalData)
                {
                    // The match ignores case and the first matching row wins. When no row matches,
                    // the loop falls through to an empty string.
                    if (acr.ColumnName.ToLowerInvariant() == mDisplayColumn.ToLowerInvariant())
                        return acr.ColumnValue;
                }

                return string.Empty;
            }
        }

        #endregion

        public List<AdditionalColumnRow> AdditionalData
        {
            get { return mAdditionalData; }
        }

        #region Static Methods
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection props = GetSelectProperties("ReferenceListItem", true);

            // The order of these two fields matters, because Fetch reads them by position as the
            // last two columns.
            props.Add("ReferenceListItem.AdditionalColumns");
            props.Add(new Field(string.Format("{0}.ListTypeID.DisplayColumn", typeof(ReferenceListItem).Name)));

            return props;
        }



        #endregion
        #region Data Access

        internal static ROReferenceListItem GetROReferenceListItem(SafeDataReader reader, bool textBased)
        {
            ROReferenceListItem item = new ROReferenceListItem();
            item.Fetch(reader, textBased); 
            return item;
        }

        /// <summary>
        /// Load property values from underlying data source
        /// </summary>
        /// <param name="reader">Data source reader</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);
            if (textBased)
            {
                mAdditionalDataString = reader.GetString("AdditionalColumns");
                mDisplayColumn = reader.GetString("DisplayColumn");
            }
            else
            {
                // If the base select set has N fields, Count is N+2. Index N then holds
                // AdditionalColumns and index N+1 holds DisplayColumn.
                int columnIndex = GetSelectProperties().Count - 2;
                mAdditionalDataString = reader.GetString(columnIndex++);
                mDisplayColumn = reader.GetString(columnIndex);
            }
            PopulateAdditionalData();
        }

        private void PopulateAdditionalData()
        {
            // A null or empty string returns before Clear, so rows already in the list are kept.
            if (string.IsNullOrEmpty(mAdditionalDataString))
                return;

            mAdditionalData.Clear();

            var xDoc = XDocument.Parse(mAdditionalDataString);
            var query = xDoc.Elements();
            // Each child of the root is a column element with a "name" attribute. Every element
            // inside it becomes one row, so a column holding two value elements yields two rows
            // with the same name.
            foreach (var column in query.Elements())
            {
                foreach (var value in column.Elements())
                {
                    var additonalData = new AdditionalColumnRow { ColumnName = column.Attribute("name").Value, ColumnValue = value.Value };
                    mAdditionalData.Add(additonalData);
                }
            }
        }

        #endregion

        internal static ROReferenceListItem NewROReferenceListItem(ROReferenceListItem fromItem)
        {
            return new ROReferenceListItem(fromItem);
        }

        internal static ROReferenceListItem NewROReferenceListItem(ReferenceListItem fromItem)
        {
            return new ROReferenceListItem(fromItem);
        }
    }
}
