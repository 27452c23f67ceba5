/*
 * Read-only lookup list of ROAreaOfStandard items. Every factory creates or fetches the list and
 * then subscribes it to the "AreaOfStandard" channel. Fetched lists come from Session2, using
 * either default criteria or criteria built from a filter condition. The overrides give the base
 * collection its select fields, row-to-item mapping, fetch context and stored procedure name, and
 * turn an updated AreaOfStandard into a read-only entry.
 */
using System;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
    public class AreaOfStandardLookupList : BacchusLookupCollectionBase
	{
		#region Business Methods

        public ROAreaOfStandard this[int index]
        {
            get
            {
                // Returns null rather than throwing when the slot holds something other than an
                // ROAreaOfStandard.
                return List[index] as ROAreaOfStandard;
            }
        }
		#endregion

        #region " Constructeur / Factory "

        private AreaOfStandardLookupList()
		{ /* require use of factory methods */ }

        public static AreaOfStandardLookupList NewAreaOfStandardLookupList()
        {
            AreaOfStandardLookupList list = new AreaOfStandardLookupList();
            list.RegisterToChannel("AreaOfStandard");
            return list;
        }

        public static AreaOfStandardLookupList GetAreaOfStandardLookupList()
        {
            // The direct cast throws InvalidCastException if GetList returns another list type; a
            // null result passes the cast but then fails at RegisterToChannel.
            AreaOfStandardLookupList list = (AreaOfStandardLookupList)Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(AreaOfStandardLookupList)));
            list.RegisterToChannel("AreaOfStandard");
            return list;
        }

        public static AreaOfStandardLookupList GetAreaOfStandardLookupList(OblaVo.Filters.Conditions.Condition condition)
        {
            // Same flow as the parameterless overload, but the condition is passed into
            // DynamicCriteria instead of using DefaultCriteria.
            AreaOfStandardLookupList list = (AreaOfStandardLookupList)Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(condition, typeof(AreaOfStandardLookupList)));
            list.RegisterToChannel("AreaOfStandard");
            return list;
        }
        #endregion

        #region " Data Access Methods "

        protected override FieldCollection GetSelectFields()
        {
            return ROAreaOfStandard.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROAreaOfStandard.GetROAreaOfStandard(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "AreaOfStandard"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectAreaOfStandards"; }
        }

        #endregion

        #region " REWritter "

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Only AreaOfStandard instances produce a read-only item; any other updated object
            // yields null.
            if (updatedObject is AreaOfStandard) { 
                return ROAreaOfStandard.NewROAreaOfStandard(updatedObject as AreaOfStandard); 
            }
            return null;
        }

        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            // Returns a bare instance, without the channel registration that the public factories
            // perform.
            return new AreaOfStandardLookupList();
        }
        #endregion
    }
}
