/*
 * Registers the equipment module's types under string keys with three process-wide factories, so
 * other code can create or list them by name. There is one object type, seven lookup lists, each
 * with a securable command and a read-only or read-write access subtype, and ten list
 * registrations under the Equipment module. Register keeps no state of its own, and it must run
 * before any factory is asked for these keys.
 */
using System;

using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Equipment.FactoryHelpers
{
	public sealed class EquipmentFactoryHelper
	{
		public static void Register()
		{
			ObjectTypeFactory.Instance.Register("EquipmentItem", typeof (EquipmentItem));

			// Each lookup registration pairs a key, the lookup list class, a security command, an
			// access subtype and the editable item type. Item types, locations and standard items
			// are ReadOnly here; the other four are ReadWrite.
			LookupListFactory.Instance.Register(
				"EquipmentItemType", typeof(EquipmentItemTypeLookupList), SecurableCommandID.EquipmentItemType,
				FieldDataSubType.ReadOnly, typeof(EquipmentItemType));

			LookupListFactory.Instance.Register(
				"EquipmentItemLocation", typeof(EquipmentItemLocationLookupList), SecurableCommandID.EquipmentItemLocation,
				FieldDataSubType.ReadOnly, typeof(EquipmentItemLocation));

			LookupListFactory.Instance.Register(
                "Manufacturer", typeof(ManufacturerLookupList), SecurableCommandID.Manufacturer,
				FieldDataSubType.ReadWrite, typeof(Manufacturer));

			LookupListFactory.Instance.Register(
				"UnavailableReason", typeof(UnavailableReasonLookupList), SecurableCommandID.UnavailableReason,
				FieldDataSubType.ReadWrite, typeof(UnavailableReason));

            LookupListFactory.Instance.Register(
                "ActivityType", typeof(ActivityTypeLookupList), SecurableCommandID.ActivityType,
                FieldDataSubType.ReadWrite, typeof(ActivityType));

            LookupListFactory.Instance.Register(
                "StandardItem", typeof(StandardItemLookupList), SecurableCommandID.StandardItem,
                FieldDataSubType.ReadOnly, typeof(StandardItem));

            LookupListFactory.Instance.Register(
                "ActivityOutcome", typeof(ActivityOutcomeLookupList), SecurableCommandID.ActivityOutcome,
                FieldDataSubType.ReadWrite, typeof(ActivityOutcome));

			// List registrations take a display name, item type, list type, module and a flag. The
			// flag is true for the maintainable reference lists and false for the Equipment and
			// activity item lists.
			ListFactory.Instance.Register("Asset Type", typeof (EquipmentItemType), typeof (EquipmentItemTypesList),
			                              ModuleKey.Equipment, true);

			// This entry uses ActivityItemInfoList as both the item type and the list type. The
			// "ActivityItem" key at the end uses ActivityItemInfo as the item type, and the two
			// keys differ only by a space.
			ListFactory.Instance.Register("Activity Item", typeof (ActivityItemInfoList), typeof (ActivityItemInfoList),
			                              ModuleKey.Equipment, false);

			ListFactory.Instance.Register("Asset Location", typeof (EquipmentItemLocation), typeof (EquipmentItemLocationsList),
			                              ModuleKey.Equipment, true);

			ListFactory.Instance.Register("Manufacturer", typeof(Manufacturer), typeof(ManufacturersList),
                ModuleKey.Equipment, true);

			ListFactory.Instance.Register("Unavailable Reason", typeof(UnavailableReason), typeof(UnavailableReasonsList),
                ModuleKey.Equipment, true);

            ListFactory.Instance.Register("Activity Type", typeof(ActivityType), typeof(ActivityTypesList),
                ModuleKey.Equipment, true);

            ListFactory.Instance.Register("Standard Item", typeof(StandardItem), typeof(StandardItemsList),
                ModuleKey.Equipment, true);

            ListFactory.Instance.Register("Activity Outcome", typeof(ActivityOutcome), typeof(ActivityOutcomesList),
                ModuleKey.Equipment, true);

			ListFactory.Instance.Register("Equipment", typeof(EquipmentItem), typeof(EquipmentItemsList),
                ModuleKey.Equipment, false);

			ListFactory.Instance.Register("ActivityItem", typeof (ActivityItemInfo), typeof (ActivityItemInfoList),
			                              ModuleKey.Equipment, false);
		}
	}
}
