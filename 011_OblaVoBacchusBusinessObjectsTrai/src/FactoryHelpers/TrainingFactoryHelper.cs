/*
 * Makes the Training module's lookup-list and list types available to the shared LookupListFactory
 * and ListFactory singletons, so code that resolves these types by registered name can find them.
 * Register runs the nine registrations in one pass with no branching. The four lookup entries are
 * keyed by internal names, while the five list entries use display-style names, so the same item
 * type appears under different names in each factory.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;

namespace OblaVo.Bacchus.BusinessObjects.Training.FactoryHelpers{
    /// <summary>
    /// Helper class for factory registration.
    /// </summary>
    public sealed class TrainingFactoryHelper {
		/// <summary>
		/// Registers LookupList and List objects in the Training module with the appropiate Factory.
		/// </summary>
		public static void Register()
		{
			// Each lookup registration passes, in order, the key, the lookup-list type, the
			// securable command for administering that field, the single-value list subtype and
			// the item type it holds.
			LookupListFactory.Instance.Register("TrainingUserDefinedField5", typeof(TrainingUserDefinedField5LookupList), Bacchus.Security.Common.SecurableCommandID.Administration_LookupFields_TrainingUserDefinedField5, FieldDataSubType.SingleValueList, typeof(TrainingUserDefinedField5));
			LookupListFactory.Instance.Register("TrainingUserDefinedField6", typeof(TrainingUserDefinedField6LookupList), Bacchus.Security.Common.SecurableCommandID.Administration_LookupFields_TrainingUserDefinedField6, FieldDataSubType.SingleValueList, typeof(TrainingUserDefinedField6));
			LookupListFactory.Instance.Register("TrainingEventCategory", typeof(TrainingEventCategoryLookupList), Bacchus.Security.Common.SecurableCommandID.Administration_LookupFields_TrainingEventCategory, FieldDataSubType.SingleValueList, typeof(TrainingEventCategory));
			LookupListFactory.Instance.Register("TrainingEventLocation", typeof(TrainingEventLocationLookupList), Bacchus.Security.Common.SecurableCommandID.Administration_LookupFields_TrainingEventLocation, FieldDataSubType.SingleValueList, typeof(TrainingEventLocation));
            // List registrations map a name to the item type, its list type and the Training
            // module.
            ListFactory.Instance.Register("Event Category", typeof(TrainingEventCategory), typeof(TrainingEventCategoriesList), ModuleKey.Training, true);
            ListFactory.Instance.Register("Event User Defined Field 5", typeof(TrainingUserDefinedField5), typeof(TrainingUserDefinedField5sList), ModuleKey.Training, true);
            ListFactory.Instance.Register("Event User Defined Field 6", typeof(TrainingUserDefinedField6), typeof(TrainingUserDefinedField6sList), ModuleKey.Training, true);
            ListFactory.Instance.Register("Event Location", typeof(TrainingEventLocation), typeof(TrainingEventLocationsList), ModuleKey.Training, true);
            // The final flag is true for the four lookup-backed lists and false only for this one.
            ListFactory.Instance.Register("Learning Events", typeof(TrainingEvent), typeof(TrainingEventsList), ModuleKey.Training, false);
		}
	}
}
