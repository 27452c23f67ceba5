/*
 * Provides a read-only lookup list of ROOccurrenceIncidentUserDefinedField2 entries backed by the
 * editable OccurrenceIncidentUserDefinedField2 type. Instances register and subscribe on
 * construction, following the Subscribe and Register attributes. A full load uses DefaultCriteria
 * and a filtered load uses DynamicCriteria. Rows read through the named fetch procedure become
 * read-only entries, and NewROFromRootObject converts a quick-added editable item into one.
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
        [Subscribe(nameof(OccurrenceIncidentUserDefinedField2))]
        [Register("___ALL_EVENTS___")]
        public class OccurrenceIncidentUserDefinedField2LookupList : BacchusLookupListBase<OccurrenceIncidentUserDefinedField2LookupList, ROOccurrenceIncidentUserDefinedField2, OccurrenceIncidentUserDefinedField2>
        {

            #region -- Constructors and Factory Methods

            private OccurrenceIncidentUserDefinedField2LookupList() 
            {
                // Runs for every instance, including the one from the New factory.
                RegisterAndSubscribe();
            }

            ///<summary>
            /// Create a new list instance.
            /// </summary>
            public static OccurrenceIncidentUserDefinedField2LookupList NewOccurrenceIncidentUserDefinedField2LookupList()
            {
                return new OccurrenceIncidentUserDefinedField2LookupList();
            }
            ///<summary>
            ///Retrieves the entire OccurrenceIncidentUserDefinedField2LookupList.
            /// </summary>
           public static OccurrenceIncidentUserDefinedField2LookupList GetOccurrenceIncidentUserDefinedField2LookupList()
            {
                // Without a condition the whole lookup is requested; the cast requires the session
                // to return this type.
                return (OccurrenceIncidentUserDefinedField2LookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentUserDefinedField2LookupList)));
          
            }
            public static OccurrenceIncidentUserDefinedField2LookupList GetOccurrenceIncidentUserDefinedField2LookupList(Condition condition)
            {
                // The condition is carried in a DynamicCriteria, unlike the DefaultCriteria of the
                // unfiltered overload.
                return (OccurrenceIncidentUserDefinedField2LookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentUserDefinedField2LookupList)));
            }
            #endregion


            #region -- Private methods -----------------------------------
            protected override FieldCollection GetSelectFields()
            {
                // Select fields come from the read-only type rather than the editable item.
                return ROOccurrenceIncidentUserDefinedField2.GetSelectProperties();
            }

       


            protected override ROOccurrenceIncidentUserDefinedField2 PopulateROObject(SafeDataReader reader, bool textBased)
            {
                // textBased is forwarded unchanged to the read-only factory.
                return ROOccurrenceIncidentUserDefinedField2.GetROOccurrenceIncidentUserDefinedField2(reader, textBased);
            }


            #endregion


            #region -- Properties  ---------------------------------------

            protected override string FetchContext
            {
                get
                {
                    return "OccurrenceIncidentUserDefinedField2";
                }
            }


            protected override string FetchSprocName
            {
                get
                {
                    // Stored procedure name the base class uses to load the lookup.
                    return "SelectOccurrenceIncidentUserDefinedField2s";
                }
            }

          
            #endregion

            #region Static Methods
            protected override ROOccurrenceIncidentUserDefinedField2 NewROFromRootObject(OccurrenceIncidentUserDefinedField2 quickAddedObject)
            {
               // Creates the read-only entry from the editable item the base class passes in.
               return ROOccurrenceIncidentUserDefinedField2.NewROOccurrenceIncidentUserDefinedField2(quickAddedObject);    
            }
            #endregion

        }

    
}
