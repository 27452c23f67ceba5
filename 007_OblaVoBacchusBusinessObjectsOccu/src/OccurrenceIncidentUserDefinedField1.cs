/*
 * Defines one user-defined field 1 entry for occurrence incidents as a managed list item. Each
 * instance gets NewID from its constructor. It is then returned as new, loaded by ID through the
 * session, or filled from a reader row by the list class. The item reports itself as hierarchical,
 * grants view access unconditionally in ApplySecurity, and names the Occurrences module and its
 * own securable object type.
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
        public class OccurrenceIncidentUserDefinedField1 : ManagedListItemBase<OccurrenceIncidentUserDefinedField1>
            {

                #region -- Constructors And Factory Methods
                private OccurrenceIncidentUserDefinedField1():
                    base(true)
                {
                    // SetID(NewID) runs on every construction, so the reader path below also
                    // starts from a new ID before Fetch fills the object.
                    SetID(NewID);
                }

    
                public static OccurrenceIncidentUserDefinedField1 NewOccurrenceIncidentUserDefinedField1()
                {
                    // The returned item already carries the ID assigned in the constructor.
                    return new OccurrenceIncidentUserDefinedField1();
                }

                public static OccurrenceIncidentUserDefinedField1 GetOccurrenceIncidentUserDefinedField1(int id)
                {
                    // The as cast yields null instead of throwing if the session returns nothing
                    // or an object of another type.
                    return  Session.Instance().GetObject(new BacchusBusinessBase<OccurrenceIncidentUserDefinedField1>.DefaultCriteria(id, typeof(OccurrenceIncidentUserDefinedField1))) as OccurrenceIncidentUserDefinedField1;
                }

                internal static OccurrenceIncidentUserDefinedField1 GetOccurrenceIncidentUserDefinedField1(SafeDataReader reader)
                {
                    OccurrenceIncidentUserDefinedField1 OccurrenceIncidentUserDefinedField1 = new OccurrenceIncidentUserDefinedField1();
                    // OccurrenceIncidentUserDefinedField1List.PopulateObject uses this to turn
                    // each reader row into an item.
                    OccurrenceIncidentUserDefinedField1.Fetch(reader, false);
                    return OccurrenceIncidentUserDefinedField1;
                }
           

          
                
                #endregion

                #region -- Client-side code -----------------------------------------



                #region -- Static Field Access
                public static FieldCollection GetSelectProperties()
                {
                    // The field set is looked up by the type's name; the list class uses it as its
                    // select fields.
                    return GetSelectProperties(typeof(OccurrenceIncidentUserDefinedField1).Name, true);
                }
                #endregion



                #region Authorization
                protected override void ApplySecurity()
                {
                    // Only mCanView is set here, to true for every caller; no other right is
                    // touched in this override.
                    mCanView = true;
                }
                #endregion

                #endregion

                #region -- Properties -----------------------------------------------

                #region -- IReferenceItem
                /// <summary>
                /// This means that the item does support multi-level trees
                /// instead of a single correspondent parent
                /// </summary>
                public override bool IsHierarchical
                {
                    // The list's DoFetchChildren overloads load this tree one level at a time by
                    // parent ID.
                    get { return true; }
                }




                #endregion

             


                #endregion

                #region Security

               

                #endregion

             

                #region -- Module And Object Type Keys ------------------------------
                /// <summary>
                /// Module and ObjectType tie the item to the Occurrences module and to its own
                /// SecurableObjectType value.
                /// </summary>
                protected override ModuleKey Module { get { return ModuleKey.Occurrences; } }
                protected override SecurableObjectType ObjectType { get { return SecurableObjectType.OccurrenceIncidentUserDefinedField1; } }
                #endregion

              


            }

		}
