/*
 * Defines one user-defined field 2 entry for occurrence incidents as a managed list item. The
 * constructor assigns NewID. Instances are then returned new, loaded by ID through the session, or
 * filled from a reader row by OccurrenceIncidentUserDefinedField2List. The item is hierarchical,
 * always viewable, and keyed to the Occurrences module and its own securable object type.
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
        public class OccurrenceIncidentUserDefinedField2 : ManagedListItemBase<OccurrenceIncidentUserDefinedField2>
        {

            #region -- Constructors And Factory Methods
            private OccurrenceIncidentUserDefinedField2():
                base(true)
            {
                // Every construction, the reader path included, first receives NewID before Fetch
                // fills the object.
                SetID(NewID);
            }


            public static OccurrenceIncidentUserDefinedField2 NewOccurrenceIncidentUserDefinedField2()
            {
                return new OccurrenceIncidentUserDefinedField2();
            }

            public static OccurrenceIncidentUserDefinedField2 GetOccurrenceIncidentUserDefinedField2(int id)
            {
                // The as cast gives null rather than an exception when the session returns nothing
                // or another type.
                return  Session.Instance().GetObject(new BacchusBusinessBase<OccurrenceIncidentUserDefinedField2>.DefaultCriteria(id, typeof(OccurrenceIncidentUserDefinedField2))) as OccurrenceIncidentUserDefinedField2;
            }

            internal static OccurrenceIncidentUserDefinedField2 GetOccurrenceIncidentUserDefinedField2(SafeDataReader reader)
            {
                OccurrenceIncidentUserDefinedField2 OccurrenceIncidentUserDefinedField2 = new OccurrenceIncidentUserDefinedField2();
                // Called from the list's PopulateObject for each reader row.
                OccurrenceIncidentUserDefinedField2.Fetch(reader, false);
                return OccurrenceIncidentUserDefinedField2;
            }
           
          
                
            #endregion

            #region -- Static Field Access
            public static FieldCollection GetSelectProperties()
            {
                // The field set is keyed by the type name and reused by the list as its select
                // fields.
                return GetSelectProperties(typeof(OccurrenceIncidentUserDefinedField2).Name, true);
            }
            #endregion
            #region Authorization

            protected override void ApplySecurity()
            {
                // Sets only mCanView, to true for every caller.
                mCanView = true;
            }
            #endregion

            #region -- Properties -----------------------------------------------

            #region -- IReferenceItem
            /// <summary>
            /// This means that the item does support multi-level trees
            /// instead of a single correspondent parent
            /// </summary>
            public override bool IsHierarchical
            {
                // The list's DoFetchChildren overloads walk this tree one parent ID at a time.
                get { return true; }
            }




            #endregion




            #endregion

            #region Security



            #endregion



            #region -- Module And Object Type Keys ------------------------------
            /// <summary>
            /// Module and ObjectType link the item to the Occurrences module and its own
            /// SecurableObjectType value.
            /// </summary>
            protected override ModuleKey Module { get { return ModuleKey.Occurrences; } }
            protected override SecurableObjectType ObjectType { get { return SecurableObjectType.OccurrenceIncidentUserDefinedField2; } }
            #endregion




        }

    
}
