/*
 * Provides a read-only lookup list of ROOccurrenceIncidentUserDefinedField1 entries backed by the
 * editable OccurrenceIncidentUserDefinedField1 type. Instances register and subscribe on
 * construction, following the Subscribe and Register attributes. The full list is fetched with
 * DefaultCriteria and a filtered list with DynamicCriteria. Each row read through the named fetch
 * procedure becomes a read-only entry. NewROFromRootObject turns a quick-added editable item into
 * a read-only entry.
 */
using System;

using Csla;
using Csla.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using System.Data.SqlClient;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
        [Serializable()]
        [Subscribe(nameof(OccurrenceIncidentUserDefinedField1))]
        [Register("___ALL_EVENTS___")]
        public class OccurrenceIncidentUserDefinedField1LookupList : BacchusLookupListBase<OccurrenceIncidentUserDefinedField1LookupList, ROOccurrenceIncidentUserDefinedField1, OccurrenceIncidentUserDefinedField1>
        {

            #region -- Constructors and Factory Methods

            private OccurrenceIncidentUserDefinedField1LookupList() 
            {
                // Runs for every instance, including the one returned by the New factory.
                RegisterAndSubscribe();
            }

            ///<summary>
            /// Create a new list instance.
            /// </summary>
            public static OccurrenceIncidentUserDefinedField1LookupList NewOccurrenceIncidentUserDefinedField1LookupList()
            {
                return new OccurrenceIncidentUserDefinedField1LookupList();
            }
            ///<summary>
            ///Retrieves the entire OccurrenceIncidentUserDefinedField1LookupList.
            /// </summary>
           public static OccurrenceIncidentUserDefinedField1LookupList GetOccurrenceIncidentUserDefinedField1LookupList()
            {
                // No condition is given, so the whole lookup is requested; the cast requires the
                // session to return this type.
                return (OccurrenceIncidentUserDefinedField1LookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentUserDefinedField1LookupList)));
          
            }
            public static OccurrenceIncidentUserDefinedField1LookupList GetOccurrenceIncidentUserDefinedField1LookupList(Condition condition)
            {
                // The condition travels in a DynamicCriteria, unlike the unfiltered overload's
                // DefaultCriteria.
                return (OccurrenceIncidentUserDefinedField1LookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentUserDefinedField1LookupList)));
            }
            #endregion


            #region -- Private methods -----------------------------------
            protected override FieldCollection GetSelectFields()
            {
                // Select fields come from the read-only type, not from the editable item.
                return ROOccurrenceIncidentUserDefinedField1.GetSelectProperties();
            }

       


            protected override ROOccurrenceIncidentUserDefinedField1 PopulateROObject(SafeDataReader reader, bool textBased)
            {
                // textBased is passed through unchanged to the read-only factory.
                return ROOccurrenceIncidentUserDefinedField1.GetROOccurrenceIncidentUserDefinedField1(reader, textBased);
            }


            #endregion


            #region -- Properties  ---------------------------------------

            protected override string FetchContext
            {
                get
                {
                    return "OccurrenceIncidentUserDefinedField1";
                }
            }


            protected override string FetchSprocName
            {
                get
                {
                    // Stored procedure name the base class uses when loading the lookup.
                    return "SelectOccurrenceIncidentUserDefinedField1s";
                }
            }

          
            #endregion

            #region Static Methods
            protected override ROOccurrenceIncidentUserDefinedField1 NewROFromRootObject(OccurrenceIncidentUserDefinedField1 quickAddedObject)
            {
                // Builds the read-only entry from the editable item handed in by the base class.
                return ROOccurrenceIncidentUserDefinedField1.NewROOccurrenceIncidentUserDefinedField1(quickAddedObject);    
            }
            #endregion


        }
}
