/*
 * A lookup list of read-only incident entries. The static factories either create an empty list or
 * obtain one through Session2, using default criteria or a caller-supplied filter condition. Fetch
 * runs the stored procedure named by FetchSprocName on the given connection, using the configured
 * provider, and hands the reader to the base class. The overrides supply what the base class
 * needs: the stored procedure name, the fetch context, the select fields, the displayable columns,
 * a per-row factory and a way to create a fresh empty list.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Summary description for IncidentLookupList.
	/// </summary>
	[Serializable()]
	public class IncidentLookupList : BacchusLookupCollectionBase
	{
		#region Properties
		/// <summary>
		/// The indexer uses "as", so an item that is not an ROIncident comes back as null instead
		/// of throwing.
		/// </summary>
		public ROIncident this[int index]
		{
			get
			{
				return List[index] as ROIncident;
			}
		}
		#endregion
		
		#region Statics
        #region NewIncidentLookupList
		public static IncidentLookupList NewIncidentLookupList()
		{
			return new IncidentLookupList();
		}
        #endregion

        #region GetIncidentLookupList
		public static IncidentLookupList GetIncidentLookupList()
		{
            // This is a hard cast, so a list of another type from GetList throws
            // InvalidCastException, whereas the conditional overload below returns null.
            return (IncidentLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(IncidentLookupList)));
		}
        #endregion

        #region GetIncidentLookupList(Condition condition)

        public static IncidentLookupList GetIncidentLookupList(Condition condition)
        {
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(IncidentLookupList))) as IncidentLookupList;
        }

        #endregion
                
        #endregion
		
		#region Internal Base Class Implementation
        #region Construction
        /// <summary>
        /// The constructor is private, so instances come only from the static factories or
        /// CreateNewList.
        /// </summary>
        private IncidentLookupList()
        {
        }
        #endregion

        #region Fetching
        protected override void Fetch(IDbConnection conn)
        {
            AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
            // The using block disposes the reader even if the row fetch throws, which releases the
            // open result set on the connection.
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, this.FetchSprocName)))
            {
                // Rows are read with textBased set to true.
                Fetch(reader, true);
            }        
        }

        public override ArrayList DisplayableColumns
        {
            get
            {
                // A new ArrayList is built on every get, so a caller that changes the returned
                // columns does not affect later reads.
                return DoGetDefaultDisplayableColumns();
            }
        }

        /// <summary>
        /// The columns come back in the order Number, Details, Source.
        /// </summary>
        private ArrayList DoGetDefaultDisplayableColumns()
        {
            ArrayList columns = new ArrayList();

            columns.Add("Number");
            columns.Add("Details");
            columns.Add("Source");

            return columns;
        }

        public override bool IsHierarchical
        {
            get
            {
                // The list is flat, unlike ManagedListBase, which reports true by default.
                return false;
            }
        }

        protected override FieldCollection GetSelectFields()
        {
            return ROIncident.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased) 
        {
            // Construction of each row is delegated to ROIncident, using the same textBased flag
            // that the base class passes in.
            return ROIncident.GetROIncident(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                return "Incident";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectIncidents";
            }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            throw new NotImplementedException("Method is not implemented in this class");
        }

        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            // Returns an empty instance of this exact type; the private constructor is reachable
            // here because this code sits inside the class.
            return new IncidentLookupList();
        }
        #endregion
        #endregion
	}
}
