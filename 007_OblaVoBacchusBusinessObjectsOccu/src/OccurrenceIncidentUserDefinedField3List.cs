/*
 * Loads and holds OccurrenceIncidentUserDefinedField3 items as a managed list. The constructor of
 * each instance calls RegisterAndSubscribe, matching the Subscribe attribute on the item type and
 * the Register attribute. Loads with or without a filter go through Session.Instance().GetList
 * with a DefaultCriteria carrying an optional Condition, and each reader row becomes an item
 * through the item's reader factory. Child levels come from a condition on the parent ID path,
 * where -1 selects items without a parent.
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
            [Subscribe(nameof(OccurrenceIncidentUserDefinedField3))]
            [Register("___ALL_EVENTS___")]
            public class OccurrenceIncidentUserDefinedField3List : ManagedListBase<OccurrenceIncidentUserDefinedField3List, OccurrenceIncidentUserDefinedField3>
            {
                #region -- Constructors and factory methods

                private OccurrenceIncidentUserDefinedField3List() 
                {
                    // Copies created through GetNewList for cloning or serializing pass through
                    // here as well, so they are registered and subscribed too.
                    RegisterAndSubscribe();
                }

                ///<summary>
                /// Create a new list instance.
                /// </summary>
                public static OccurrenceIncidentUserDefinedField3List NewOccurrenceIncidentUserDefinedField3List()
                {
                    return new OccurrenceIncidentUserDefinedField3List();
                }
                /// <summary>
                ///Retrieves the entire OccurrenceIncidentUserDefinedField3List.
                /// </summary>
                /// <returns></returns>
                public static OccurrenceIncidentUserDefinedField3List GetOccurrenceIncidentUserDefinedField3List()
                {
                    // Passing null as the condition requests the list without a filter.
                    return GetOccurrenceIncidentUserDefinedField3List(null);
                }
                ///<summary>
                ///Retrieves a OccurrenceIncidentUserDefinedField3List according to the specified SearchCondition.
                /// </summary>
                /// <param name="searchCondition">The SearchCondition used to filter results.</param>
                public static OccurrenceIncidentUserDefinedField3List GetOccurrenceIncidentUserDefinedField3List(Condition searchCondition)
                {
                    // The GetList result is cast, so the session must return this list type.
                    return (OccurrenceIncidentUserDefinedField3List)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentUserDefinedField3List)));
                }
          

                #endregion

                #region -- Methods > Public ----------------------------------
                public override OccurrenceIncidentUserDefinedField3 AddNewItem()
                {
                    // The item comes from its factory already carrying NewID; this override does
                    // not add it to the list.
                    return OccurrenceIncidentUserDefinedField3.NewOccurrenceIncidentUserDefinedField3();
                }
                #endregion


                #region -- Private methods -----------------------------------
                protected override FieldCollection GetSelectFields()
                {
                    // Select fields are taken from the item type, so the list and the item share
                    // one field set.
                    return OccurrenceIncidentUserDefinedField3.GetSelectProperties();
                }

                protected override OccurrenceIncidentUserDefinedField3 PopulateObject(SafeDataReader reader)
                {
                    // Hands each row to the item's internal reader factory.
                    return OccurrenceIncidentUserDefinedField3.GetOccurrenceIncidentUserDefinedField3(reader);
                }

                #endregion

                #region -- Methods > Protected -------------------------------
                /// <summary>
                /// This method is used inside cloning and serializing.
                /// This is not a factory method.
                /// </summary>
                protected override OccurrenceIncidentUserDefinedField3List GetNewList()
                {
                    return NewOccurrenceIncidentUserDefinedField3List();
                }
             
                protected override string GetFetchContext()
                {
                    // The context string is the item type's name.
                    return "OccurrenceIncidentUserDefinedField3";
                }

                protected override System.Collections.Generic.IList<OccurrenceIncidentUserDefinedField3> DoFetchChildren( IReferenceItem parentItem)
                {
                    // Matches items whose parent ID path equals parentItem.ID, returning the level
                    // directly below it.
                    return GetOccurrenceIncidentUserDefinedField3List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
                }

                protected override OccurrenceIncidentUserDefinedField3List DoFetchChildren(int parentID)
                {
                    // -1 produces a null-parent condition for top-level items; any other value,
                    // for example 4, produces parent ID = 4.
                    if(parentID == -1)
                        return GetOccurrenceIncidentUserDefinedField3List(new SimpleCondition(GetParentIDPath(), Operator.NULL));
                    else
                        return GetOccurrenceIncidentUserDefinedField3List(new SimpleCondition(GetParentIDPath(), "=", parentID));
                }

                #endregion


            }

    
}
