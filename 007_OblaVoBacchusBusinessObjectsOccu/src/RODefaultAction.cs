/*
 * Read-only reference item for default actions with no fields of its own. Private constructors
 * send all creation through the static factories. One factory fills a new item from the reader's
 * current row with the inherited Fetch. The others copy an existing read-only item or an editable
 * DefaultAction. GetSelectProperties returns the inherited field list for the DefaultAction
 * context.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    using OblaVo.Filters.Conditions;

    using OblaVo.Bacchus.BusinessObjects.Core;

    using OblaVo.QueryBuilder;

    using OblaVo.Bacchus.BusinessObjects.Common;

    #endregion

    [Serializable]
	public class RODefaultAction : ReferenceItem<RODefaultAction>
	{
		#region Factory Methods
		/// <summary>
		/// The false flag given to the base matches the false passed to GetSelectProperties below.
		/// </summary>
		private RODefaultAction() : base(false) { }
		private RODefaultAction(RODefaultAction fromItem) : base(fromItem) { }
		private RODefaultAction(DefaultAction fromItem) : base(fromItem) { }

		public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties("DefaultAction", false);
        }
        
        /// <summary>
        /// The reader must already sit on a row; textBased goes unchanged to the inherited Fetch.
        /// </summary>
        internal static RODefaultAction GetRODefaultAction(SafeDataReader reader, bool textBased)
        {
            RODefaultAction roDefaultAction = new RODefaultAction();
            roDefaultAction.Fetch(reader, textBased);
			return roDefaultAction;
        }
        
        internal static RODefaultAction NewRODefaultAction(RODefaultAction fromItem)
        {
            return new RODefaultAction(fromItem);
        }

        internal static RODefaultAction NewRODefaultAction(DefaultAction fromItem)
        {
            return new RODefaultAction(fromItem);
        }

		#endregion // Factory Methods
	}
}
