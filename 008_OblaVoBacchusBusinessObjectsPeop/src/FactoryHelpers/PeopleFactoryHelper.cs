/*
 * Registers the people module's types with three shared singleton factories in one static Register
 * call. Lookup lists are keyed by a string name, and each is tied to a view command ID, a
 * FieldDataSubType and its item type. Editable lists are keyed by a display name under
 * ModuleKey.People. Person is also registered as an object type. Four training lookup lists from
 * the TrainingCommon namespace are registered here too. Register keeps no state of its own; what
 * it sets up lives in the factory instances.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.People.FactoryHelpers
{
	public sealed class PeopleFactoryHelper
	{
		#region Register methods

        public static void Register()
        {
            // Lookup keys have no spaces, while the ListFactory keys below do. So
            // 'CompetencyLevel' and 'Competency Level' name the same item type in two different
            // factories, and callers must use the spelling of the factory they query.
            LookupListFactory.Instance.Register("PersonUserDefinedField1", typeof(PersonUserDefinedField1LookupList), SecurableCommandID.PeopleUserDefinedFieldPersonUserDefinedField1_View, FieldDataSubType.Person, typeof(PersonUserDefinedField1));
            LookupListFactory.Instance.Register("PersonUserDefinedField2", typeof(PersonUserDefinedField2LookupList), SecurableCommandID.PeopleUserDefinedFieldPersonUserDefinedField2_View, FieldDataSubType.Person, typeof(PersonUserDefinedField2));
            // Competency level and status use FieldDataSubType.String, unlike the other lookups
            // registered here, which use FieldDataSubType.Person.
            LookupListFactory.Instance.Register("CompetencyLevel", typeof(CompetencyLevelLookupList), SecurableCommandID.LookupCompetencyLevel_View, FieldDataSubType.String, typeof(CompetencyLevel));
            LookupListFactory.Instance.Register("CompetencyStatus", typeof(CompetencyStatusLookupList), SecurableCommandID.LookupCompetencyStatus_View, FieldDataSubType.String, typeof(CompetencyStatus));
            LookupListFactory.Instance.Register("PersonReviewType", typeof(PersonReviewTypeLookupList), SecurableCommandID.LookupPersonReviewType_View, FieldDataSubType.Person, typeof(PersonReviewType));

            // Each entry pairs an item type with its list type. The last argument is true for the
            // five reference lists and false for Person and PersonTrainingEvent.
            ListFactory.Instance.Register("Competency Level", typeof(CompetencyLevel), typeof(CompetencyLevelsList), ModuleKey.People, true);
            ListFactory.Instance.Register("Competency Status", typeof(CompetencyStatus), typeof(CompetencyStatusList), ModuleKey.People, true);
            ListFactory.Instance.Register("Person Review Type", typeof(PersonReviewType), typeof(PersonReviewTypesList), ModuleKey.People, true);
            ListFactory.Instance.Register("Person User Defined Field 1", typeof(PersonUserDefinedField1), typeof(PersonUserDefinedField1List), ModuleKey.People, true);
            ListFactory.Instance.Register("Person User Defined Field 2", typeof(PersonUserDefinedField2), typeof(PersonUserDefinedField2List), ModuleKey.People, true);
            ListFactory.Instance.Register("Person", typeof(Person), typeof(PersonsList), ModuleKey.People, false);
            ListFactory.Instance.Register("PersonTrainingEvent", typeof(PersonTrainingEvent),typeof(PersonTrainingEventInfoList), ModuleKey.People,false);

            // These training lookups use fully qualified TrainingCommon type names and still take
            // FieldDataSubType.Person, like the person user defined fields.
            LookupListFactory.Instance.Register("TrainingUserDefinedField5", typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingUserDefinedField5LookupList), SecurableCommandID.TrainingUserDefinedFieldTrainingUserDefinedField5_View, FieldDataSubType.Person, typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingUserDefinedField5));
            LookupListFactory.Instance.Register("TrainingUserDefinedField6", typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingUserDefinedField6LookupList), SecurableCommandID.TrainingUserDefinedFieldTrainingUserDefinedField6_View, FieldDataSubType.Person, typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingUserDefinedField6));
            LookupListFactory.Instance.Register("TrainingEventCategory", typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingEventCategoryLookupList), SecurableCommandID.LookupTrainingEventCategory_View, FieldDataSubType.Person, typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingEventCategory));
            LookupListFactory.Instance.Register("TrainingEventLocation", typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingEventLocationLookupList), SecurableCommandID.LookupTrainingEventLocation_View, FieldDataSubType.Person, typeof(OblaVo.Bacchus.BusinessObjects.TrainingCommon.TrainingEventLocation));

            // 'Person' is also a ListFactory key above; this entry goes to a separate factory that
            // maps the name to the Person type alone.
            ObjectTypeFactory.Instance.Register("Person", typeof(Person));
        }

        #endregion
    }
}
