/*
 * Defines one user-defined field 3 entry for occurrence incidents as a managed list item. The
 * constructor assigns NewID. Instances are returned new, loaded by ID through the session, or
 * filled from a reader row by OccurrenceIncidentUserDefinedField3List. The item is hierarchical,
 * viewable for every caller, and keyed to its own securable object type and the Occurrences
 * module.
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
        public class OccurrenceIncidentUserDefinedField3 : ManagedListItemBase<OccurrenceIncidentUserDefinedField3>
        {
            #region -- Constructors And Factory Methods
            private OccurrenceIncidentUserDefinedField3():
                base(true)
            {
                // Every instance, including those then filled from a reader, starts with NewID as
                // its ID.
                SetID(NewID);
            }


            public static OccurrenceIncidentUserDefinedField3 NewOccurrenceIncidentUserDefinedField3()
            {
                return new OccurrenceIncidentUserDefinedField3();
            }

            public static OccurrenceIncidentUserDefinedField3 GetOccurrenceIncidentUserDefinedField3(int id)
            {
                // The as cast returns null instead of throwing when the session yields nothing or
                // another type.
                return  Session.Instance().GetObject(new BacchusBusinessBase<OccurrenceIncidentUserDefinedField3>.DefaultCriteria(id, typeof(OccurrenceIncidentUserDefinedField3))) as OccurrenceIncidentUserDefinedField3;
            }

            internal static OccurrenceIncidentUserDefinedField3 GetOccurrenceIncidentUserDefinedField3(SafeDataReader reader)
            {
                OccurrenceIncidentUserDefinedField3 OccurrenceIncidentUserDefinedField3 = new OccurrenceIncidentUserDefinedField3();
                // The list's PopulateObject calls this once per reader row.
                OccurrenceIncidentUserDefinedField3.Fetch(reader, false);
                return OccurrenceIncidentUserDefinedField3;
            }
           
          
                
            #endregion

            #region -- Static Field Access
            public static FieldCollection GetSelectProperties()
            {
                // The field set is found by the type name and serves as the list's select fields.
                return GetSelectProperties(typeof(OccurrenceIncidentUserDefinedField3).Name, true);
            }
            #endregion
            #region Authorization
            protected override void ApplySecurity()
            {
                // Only mCanView is set, to true for all callers.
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
                // Tree levels are loaded by parent ID through the list's DoFetchChildren
                // overloads.
                get { return true; }
            }




            #endregion




            #endregion

            #region Security

            #endregion


            #region -- Module And Object Type Keys ------------------------------
            /// <summary>
            /// ObjectType and Module link the item to its own SecurableObjectType value and the
            /// Occurrences module.
            /// </summary>
            protected override SecurableObjectType ObjectType { get { return SecurableObjectType.OccurrenceIncidentUserDefinedField3; } }
            protected override ModuleKey Module { get { return ModuleKey.Occurrences; } }
            #endregion

        }

    
}
