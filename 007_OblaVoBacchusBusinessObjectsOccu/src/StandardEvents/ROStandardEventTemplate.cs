/*
 * Read-only summary of a standard event template that holds only an ID and a name. It is built
 * either from a data reader row, where ID and Title are read by column name or by position, or
 * directly from an editable StandardEventTemplate. GetSelectProperties supplies the two columns in
 * the order that the positional branch of Fetch expects.
 */
using System;

using Csla.Data;

using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
    # region StandardEventTemplate

    [Serializable]
    public class ROStandardEventTemplate : BacchusReadOnlyBase<ROStandardEventTemplate>
    {
        private string mName;

        public string Name
        {
            get { return mName; }
        }

        private ROStandardEventTemplate()
        {
        }

        protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// Replaces the name in place and raises an "EndUpdate" notification carrying this
        /// instance, so holders of the summary can refresh it.
        /// </summary>
        internal void UpdateName(string newName)
        {
            mName = newName;
            Notify("EndUpdate", this);
        }

        /// <summary>
        /// The order matters: when Fetch reads by position, index 0 must be the ID and index 1 must
        /// be the Title.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            var colList = new FieldCollection();
            colList.Add(new Field("StandardEventTemplate.ID"));
            colList.Add(new Field("StandardEventTemplate.Title"));

            return colList;
        }

        public static ROStandardEventTemplate GetROStandardEventTemplate(SafeDataReader reader, bool textBased)
        {
            var retval = new ROStandardEventTemplate();
            retval.Fetch(reader, textBased);
            return retval;
        }

        /// <summary>
        /// Copies the Title and ID of an in-memory template without touching the database.
        /// </summary>
        public static ROStandardEventTemplate NewROStandardEventTemplate(StandardEventTemplate template)
        {
            var retval = new ROStandardEventTemplate();
            retval.mName = template.Title;
            retval.SetID(template.ID);
            return retval;
        }

        protected override void ApplySecurity()
        {
            mCanView = true;
        }

	    /// <summary>
	    /// textBased chooses between lookup by column name ("ID", "Title") and lookup by ordinal
	    /// (0, 1). The base Fetch runs only after both fields are set.
	    /// </summary>
	    protected override void Fetch(SafeDataReader reader, bool textBased)
	    {
	        if (textBased)
	        {
	            SetID(reader.GetInt32("ID"));
	            mName = reader.GetString("Title");
	        } else
	        {
	            SetID(reader.GetInt32(0));
	            mName = reader.GetString(1);
	        }
	        base.Fetch(reader, textBased);
	    }
	}

    #endregion
}
