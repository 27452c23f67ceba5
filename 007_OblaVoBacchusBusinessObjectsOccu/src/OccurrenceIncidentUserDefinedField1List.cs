/*
 * Loads and holds OccurrenceIncidentUserDefinedField1 items as a managed list. Every instance runs
 * RegisterAndSubscribe in its constructor, in line with the Subscribe attribute naming the item
 * type and the Register attribute. Whole or filtered lists come from Session.Instance().GetList
 * with a DefaultCriteria carrying an optional Condition, and each reader row becomes an item
 * through the item's reader factory. Tree children are fetched by a condition on the parent ID
 * path, where -1 stands for top-level items with no parent.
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
            [Subscribe(nameof(OccurrenceIncidentUserDefinedField1))]
            [Register("___ALL_EVENTS___")]
            public class OccurrenceIncidentUserDefinedField1List : ManagedListBase<OccurrenceIncidentUserDefinedField1List, OccurrenceIncidentUserDefinedField1>
            {
                #region -- Constructors and factory methods

                private OccurrenceIncidentUserDefinedField1List() 
                {
                    // Because GetNewList also goes through this constructor, copies made for
                    // cloning or serializing are registered and subscribed too.
                    RegisterAndSubscribe();
                }

                ///<summary>
                /// Create a new list instance.
                /// </summary>
                public static OccurrenceIncidentUserDefinedField1List NewOccurrenceIncidentUserDefinedField1List()
                {
                    return new OccurrenceIncidentUserDefinedField1List();
                }
                /// <summary>
                ///Retrieves the entire OccurrenceIncidentUserDefinedField1List.
                /// </summary>
                /// <returns></returns>
                public static OccurrenceIncidentUserDefinedField1List GetOccurrenceIncidentUserDefinedField1List()
                {
                    // A null condition requests the list without a filter.
                    return GetOccurrenceIncidentUserDefinedField1List(null);
                }
                ///<summary>
                ///Retrieves a OccurrenceIncidentUserDefinedField1List according to the specified SearchCondition.
                /// </summary>
                /// <param name="searchCondition">The SearchCondition used to filter results.</param>
                public static OccurrenceIncidentUserDefinedField1List GetOccurrenceIncidentUserDefinedField1List(Condition searchCondition)
                {
                    // The GetList result is cast, so the session must return this list type for
                    // the criteria.
                    return (OccurrenceIncidentUserDefinedField1List)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentUserDefinedField1List)));
                }
          

                #endregion

                #region -- Methods > Public ----------------------------------
                public override OccurrenceIncidentUserDefinedField1 AddNewItem()
                {
                    // Creates the item through its factory, so it already carries NewID. This
                    // override does not itself add the item to the list.
                    return OccurrenceIncidentUserDefinedField1.NewOccurrenceIncidentUserDefinedField1();
                }
                #endregion


                #region -- Private methods -----------------------------------
                protected override FieldCollection GetSelectFields()
                {
                    // Select fields come from the item type, so the list and the item use the same
                    // field set.
                    return OccurrenceIncidentUserDefinedField1.GetSelectProperties();
                }

                protected override OccurrenceIncidentUserDefinedField1 PopulateObject(SafeDataReader reader)
                {
                    // Delegates row reading to the item's internal reader factory.
                    return OccurrenceIncidentUserDefinedField1.GetOccurrenceIncidentUserDefinedField1(reader);
                }

                #endregion

                #region -- Methods > Protected -------------------------------
                /// <summary>
                /// This method is used inside cloning and serializing.
                /// This is not a factory method.
                /// </summary>
                protected override OccurrenceIncidentUserDefinedField1List GetNewList()
                {
                    return NewOccurrenceIncidentUserDefinedField1List();
                }
             
                protected override string GetFetchContext()
                {
                    // The context string is the item type's name.
                    return "OccurrenceIncidentUserDefinedField1";
                }

                protected override System.Collections.Generic.IList<OccurrenceIncidentUserDefinedField1> DoFetchChildren( IReferenceItem parentItem)
                {
                    // Matches items whose parent ID path equals parentItem.ID, giving the level
                    // directly below that item.
                    return GetOccurrenceIncidentUserDefinedField1List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
                }

                protected override OccurrenceIncidentUserDefinedField1List DoFetchChildren(int parentID)
                {
                    // -1 selects items whose parent ID is null, which is the top level. Any other
                    // value, for example 7, gives the condition parent ID = 7.
                    if(parentID == -1)
                        return GetOccurrenceIncidentUserDefinedField1List(new SimpleCondition(GetParentIDPath(), Operator.NULL));
                    else
                        return GetOccurrenceIncidentUserDefinedField1List(new SimpleCondition(GetParentIDPath(), "=", parentID));
                }

                #endregion


            }

    
}
