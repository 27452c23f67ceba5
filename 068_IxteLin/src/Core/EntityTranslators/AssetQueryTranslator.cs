/*
 * Turns an AssetQuery contract into an OblaVo filter tree over EquipmentItem fields. Each
 * criterion the caller filled in adds one condition to a single conjunction, so all supplied
 * criteria must hold together, and criteria left null or empty add nothing. Named criteria such as
 * asset type, location, unavailable reason, activity type and owner are first resolved to IDs
 * through the ReferenceListItemResolver passed in. An unknown name is reported as an
 * InvalidCriteria fault through Global.Throw. The finished conjunction is returned wrapped in an
 * outer conjunction.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using IxteLin.Contracts.Fault;
using Contracts = IxteLin.Contracts;

namespace IxteLin.Core.EntityTranslators
{
    public class AssetQueryTranslator
    {
        /// <summary>
        /// The resolver is used only for string criteria that name managed-list entries; boolean,
        /// date, keyword and number criteria go straight into conditions. Neither argument is
        /// checked for null before use.
        /// </summary>
        public static OblaVo.Filters.Conditions.Conjunction ContractToObject(Contracts.Data.AssetQuery query, Utils.ManagedLists.ReferenceListItemResolver resolver)
        {
            OblaVo.Filters.Conditions.Conjunction conjunction = new OblaVo.Filters.Conditions.Conjunction();

            #region AssetType

            // Null and empty both mean no asset type restriction, which is what the fault message
            // tells callers to send for unlimited scope.
            if (!string.IsNullOrEmpty(query.AssetType))
            {
                // GetID signals an unknown name with -1, and that is the only failure value tested
                // here.
                int assetTypeID = resolver.GetID(Contracts.Data.ManagedListType.AssetType, query.AssetType);

                if (assetTypeID == -1)
                {
                    Global.Throw(string.Format("The asset type '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.AssetType), ServiceFaultCode.InvalidCriteria);
                }

                // Asset type and location use IsAnyOf with a single resolved ID, whereas the later
                // ID criteria use Equal.
                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.EquipmentItemTypeID", OblaVo.Filters.Conditions.Operator.IsAnyOf, assetTypeID);

                conjunction.Add(condition);
            }

            #endregion

            #region Location

            if (!string.IsNullOrEmpty(query.Location))
            {
                int locationId = resolver.GetID(Contracts.Data.ManagedListType.AssetLocation, query.Location);

                if (locationId == -1)
                {
                    Global.Throw(string.Format("The location '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.Location), ServiceFaultCode.InvalidCriteria);
                }

                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.EquipmentItemLocationID", OblaVo.Filters.Conditions.Operator.IsAnyOf, locationId);

                conjunction.Add(condition);
            }

            #endregion

            #region IsAvailable

            // IsAvailable is nullable: null leaves availability open, while true or false adds an
            // exact match, so false selects only unavailable items.
            if (query.IsAvailable.HasValue)
            {
                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.IsAvailable", OblaVo.Filters.Conditions.Operator.Equal, query.IsAvailable.Value);

                conjunction.Add(condition);
            }

            #endregion

            #region UnavailableReason

            // The unavailable reason is matched by ID whether or not IsAvailable was also set.
            if (!string.IsNullOrEmpty(query.UnavailableReason))
            {
                int unavailableReasonId = resolver.GetID(Contracts.Data.ManagedListType.UnavailableReason, query.UnavailableReason);

                if (unavailableReasonId == -1)
                {
                    Global.Throw(string.Format("The unavailable reason '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.UnavailableReason), ServiceFaultCode.InvalidCriteria);
                }

                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.UnavailableReasonID", OblaVo.Filters.Conditions.Operator.Equal, unavailableReasonId);

                conjunction.Add(condition);
            }

            #endregion

            #region IsArchived

            if (query.IsArchived.HasValue)
            {
                OblaVo.Filters.Conditions.SimpleCondition condition =
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.IsArchived", OblaVo.Filters.Conditions.Operator.Equal, query.IsArchived.Value);

                conjunction.Add(condition);
            }

            #endregion

            #region Activity Type

            // The field path runs through the item's ActivityDefinition, so this matches the
            // activity type of the related definition.
            if (!string.IsNullOrEmpty(query.ActivityType))
            {
                int activityTypeId = resolver.GetID(Contracts.Data.ManagedListType.ActivityType, query.ActivityType);

                if (activityTypeId == -1)
                {
                    Global.Throw(string.Format("The activity type '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.ActivityType), ServiceFaultCode.InvalidCriteria);
                }

                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.ActivityDefinition.ActivityTypeID", OblaVo.Filters.Conditions.Operator.Equal, activityTypeId);

                conjunction.Add(condition);
            }

            #endregion

            #region Activity DueDate

            // With both bounds set the due date must lie Between them; with one bound it becomes
            // an open-ended comparison. For example, DueDateOnOrAfter set and DueDateOnOrBefore
            // null takes the first else branch and adds DueDate GreaterThanOrEqual that date. The
            // nullable values are passed as they are, not through .Value.
            if (query.DueDateOnOrAfter.HasValue && query.DueDateOnOrBefore.HasValue)
            {
                OblaVo.Filters.Conditions.SimpleCondition condition =
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.ActivityDefinition.ActivityItem.DueDate",
                        OblaVo.Filters.Conditions.Operator.Between, query.DueDateOnOrAfter, query.DueDateOnOrBefore);

                conjunction.Add(condition);
            }
            else if (query.DueDateOnOrAfter.HasValue)
            {
                OblaVo.Filters.Conditions.SimpleCondition condition =
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.ActivityDefinition.ActivityItem.DueDate",
                        OblaVo.Filters.Conditions.Operator.GreaterThanOrEqual, query.DueDateOnOrAfter);

                conjunction.Add(condition);
            }
            else if (query.DueDateOnOrBefore.HasValue)
            {
                OblaVo.Filters.Conditions.SimpleCondition condition =
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.ActivityDefinition.ActivityItem.DueDate",
                        OblaVo.Filters.Conditions.Operator.LessThanOrEqual, query.DueDateOnOrBefore);

                conjunction.Add(condition);
            }

            #endregion

            #region OwnerType

            // The owner name is resolved against the User managed list, and the resulting ID is
            // compared with the activity definition's OwnerPersonID.
            if (!string.IsNullOrEmpty(query.ActivityTypeOwner))
            {
                int ownerId = resolver.GetID(Contracts.Data.ManagedListType.User, query.ActivityTypeOwner);

                if (ownerId == -1)
                {
                    Global.Throw(string.Format("The activity type owner '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.ActivityTypeOwner), ServiceFaultCode.InvalidCriteria);
                }

                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.ActivityDefinition.OwnerPersonID", OblaVo.Filters.Conditions.Operator.Equal, ownerId);

                conjunction.Add(condition);
            }

            #endregion

            #region Keywords

            // Keywords become an OR of ContainsText tests on Number, SerialNumber and Description,
            // and that group is ANDed with the other criteria, so an item matches if any one of
            // the three fields matches the text.
            if (!string.IsNullOrEmpty(query.Keywords))
            {
                OblaVo.Filters.Conditions.Disjunction disjunction = new OblaVo.Filters.Conditions.Disjunction(new OblaVo.Filters.Conditions.Condition[]
                {
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.Number", OblaVo.Filters.Conditions.Operator.ContainsText, query.Keywords),
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.SerialNumber", OblaVo.Filters.Conditions.Operator.ContainsText, query.Keywords),
                    new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.Description", OblaVo.Filters.Conditions.Operator.ContainsText, query.Keywords)
                });

                conjunction.Add(disjunction);
            }

            #endregion

            #region Number

            // Number is an exact Equal match, unlike the ContainsText test that Keywords applies
            // to the same field; if both are supplied, both must hold.
            if (!string.IsNullOrEmpty(query.Number))
            {
                OblaVo.Filters.Conditions.SimpleCondition condition = new OblaVo.Filters.Conditions.SimpleCondition("EquipmentItem.Number",
                        OblaVo.Filters.Conditions.Operator.Equal, query.Number);

                conjunction.Add(condition);
            }

            #endregion

            // The inner conjunction becomes the sole member of a new outer conjunction, so an
            // all-empty query returns an outer conjunction holding one empty conjunction.
            return new OblaVo.Filters.Conditions.Conjunction(new OblaVo.Filters.Conditions.Condition[] { conjunction });
        }
    }
}
