/*
 * Read-only title reference item, loaded from a reader row or built from an editable Title.
 */
using System;
using CSLA;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROTitle : ReferenceItem
	{
        #region Constructor

        private ROTitle()
            : base(false)
		{
		}

        private ROTitle(ROTitle fromItem)
            : base(fromItem)
        {
        }

        private ROTitle(Title fromItem)
            : base(fromItem)
        {
        }
        #endregion

        #region CSLA

        /// <summary>
        /// Passes false, unlike ROProcess, ROProductService and ROSupplier, which pass true; the
        /// same value goes to the base constructor here.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("Title", false);
        }

        internal static ROTitle GetROTitle(SafeDataReader reader, bool textBased)
        {
            ROTitle title = new ROTitle();
            title.Fetch(reader, textBased);
            return title;
        }

        internal static ROTitle NewROTitle(Title title)
        {
            return new ROTitle(title);
        }

        /// <summary>
        /// Same alias as the table name used in GetSelectProperties.
        /// </summary>
        protected override string DBAlias
        {
            get
            {
                return "Title";
            }
        }
        #endregion
    }
}
