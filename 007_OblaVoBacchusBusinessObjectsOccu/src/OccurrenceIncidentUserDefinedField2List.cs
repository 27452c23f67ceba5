/*
 * Loads and holds OccurrenceIncidentUserDefinedField2 items as a managed list. Each instance calls
 * RegisterAndSubscribe in its constructor, matching the Subscribe attribute on the item type and
 * the Register attribute. Unfiltered and filtered loads go through Session.Instance().GetList with
 * a DefaultCriteria holding an optional Condition, and each reader row becomes an item via the
 * item's reader factory. Child levels are fetched by a condition on the parent ID path, with -1
 * meaning items that have no parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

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
            public class OccurrenceIncidentUserDefinedField2List : ManagedListBase<OccurrenceIncidentUserDefinedField2List, OccurrenceIncidentUserDefinedField2>
            {
                #region -- Constructors and factory methods

                private OccurrenceIncidentUserDefinedField2List() 
                {
                    // GetNewList uses this constructor too, so copies made for cloning or
                    // serializing are also registered and subscribed.
                    RegisterAndSubscribe();
                }

                ///<summary>
                /// Create a new list instance.
                /// </summary>
                public static OccurrenceIncidentUserDefinedField2List NewOccurrenceIncidentUserDefinedField2List()
                {
                    return new OccurrenceIncidentUserDefinedField2List();
                }
                /// <summary>
                ///Retrieves the entire OccurrenceIncidentUserDefinedField2List.
                /// </summary>
                /// <returns></returns>
                public static OccurrenceIncidentUserDefinedField2List GetOccurrenceIncidentUserDefinedField2List()
                {
                    // A null condition means no filter is applied.
                    return GetOccurrenceIncidentUserDefinedField2List(null);
                }
                ///<summary>
                ///Retrieves a OccurrenceIncidentUserDefinedField2List according to the specified SearchCondition.
                /// </summary>
                /// <param name="searchCondition">The SearchCondition used to filter results.</param>
                public static OccurrenceIncidentUserDefinedField2List GetOccurrenceIncidentUserDefinedField2List(Condition searchCondition)
                {
                    // The GetList result is cast, so the session must return this list type.
                    return (OccurrenceIncidentUserDefinedField2List)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentUserDefinedField2List)));
                }
          

                #endregion

                #region -- Methods > Public ----------------------------------
                public override OccurrenceIncidentUserDefinedField2 AddNewItem()
                {
                    // The new item already has NewID from its constructor; this override does not
                    // add it to the list itself.
                    return OccurrenceIncidentUserDefinedField2.NewOccurrenceIncidentUserDefinedField2();
                }
                #endregion


                #region -- Private methods -----------------------------------
                protected override FieldCollection GetSelectFields()
                {
                    // The list takes its select fields from the item type, keeping the two in
                    // step.
                    return OccurrenceIncidentUserDefinedField2.GetSelectProperties();
                }

                protected override OccurrenceIncidentUserDefinedField2 PopulateObject(SafeDataReader reader)
                {
                    // Delegates each row to the item's internal reader factory.
                    return OccurrenceIncidentUserDefinedField2.GetOccurrenceIncidentUserDefinedField2(reader);
                }

                #endregion

                #region -- Methods > Protected -------------------------------
                /// <summary>
                /// This method is used inside cloning and serializing.
                /// This is not a factory method.
                /// </summary>
                protected override OccurrenceIncidentUserDefinedField2List GetNewList()
                {
                    return NewOccurrenceIncidentUserDefinedField2List();
                }
             
                protected override string GetFetchContext()
                {
                    // The context string is the item type's name.
                    return "OccurrenceIncidentUserDefinedField2";
                }

                protected override System.Collections.Generic.IList<OccurrenceIncidentUserDefinedField2> DoFetchChildren( IReferenceItem parentItem)
                {
                    // Selects items whose parent ID path equals parentItem.ID, one level below
                    // that item.
                    return GetOccurrenceIncidentUserDefinedField2List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
                }

                protected override OccurrenceIncidentUserDefinedField2List DoFetchChildren(int parentID)
                {
                    // -1 yields a null-parent condition for top-level items; any other value, for
                    // example 12, yields parent ID = 12.
                    if(parentID == -1)
                        return GetOccurrenceIncidentUserDefinedField2List(new SimpleCondition(GetParentIDPath(), Operator.NULL));
                    else
                        return GetOccurrenceIncidentUserDefinedField2List(new SimpleCondition(GetParentIDPath(), "=", parentID));
                }

                #endregion


            }

    
}
