/*
 * Decides, when an equipment item is saved, which of its activity items need a new signature, and
 * adds one per such item to the saved object's signature data. BuildSignatures compares the object
 * being saved with the server copy. For each activity definition and each loaded activity item, it
 * looks up the server-side definition and item with the same ID. A new item is signed only if it
 * is performed. An existing item is signed only if it is performed now and either was not before
 * or its performed date, outcome, person or supplier differs. GetActivityItemLabel builds the text
 * for each signature.
 */
using System.Collections.Specialized;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    public class EquipmentSignatureBuilder : IModuleSignatureBuilder
    {
        /// <summary>
        /// Serves both as the key looked up in signaturePoints and as the signature name passed to
        /// AddNewSignature, so the two stay in step.
        /// </summary>
        private const string CActivityPerformedSignatureName = "Asset Activity Performed";

        #region Business Methods
        public void BuildSignatures(object saveObject, object serverState, ListDictionary signaturePoints)
        {
            // Any save whose objects are not both EquipmentItem instances produces no signatures.
            if (!(saveObject is EquipmentItem) || !(serverState is EquipmentItem))
                return;

            EquipmentItem unchangedObject = saveObject as EquipmentItem;
            EquipmentItem existingObject = serverState as EquipmentItem;

            // A signature point must be registered under this exact name for the checks below to
            // run.
            SignaturePointInfo spActivityPerformed = signaturePoints[CActivityPerformedSignatureName] as SignaturePointInfo;

            // Nothing is signed while the point is inactive or while the saved object's activity
            // definitions were never loaded.
            if ( spActivityPerformed.IsActive && unchangedObject.ActivityDefinitionsLoaded)            
            {
                ActivityDefinition activityDefinitionExisting;
                foreach (ActivityDefinition activityDefinition in unchangedObject.ActivityDefinitions)
                {
                    // A definition missing from the server copy gives null here, so every item
                    // under it is treated as new below.
                    activityDefinitionExisting = existingObject.ActivityDefinitions.ItemByID(activityDefinition.ID) as ActivityDefinition;

                    foreach (ActivityItem activityItem in activityDefinition.AllCurrentlyLoadedActivityItems)
                    {

                        ActivityItem activityItemExisting = activityDefinitionExisting != null ? activityDefinitionExisting.AllCurrentlyLoadedActivityItems.ItemByID(activityItem.ID) as ActivityItem : null;

                        bool requireNewSig = false;

                        // For example, a newly added item with Performed true gets a signature,
                        // while an existing item whose five performed values are unchanged gets
                        // none. An item not performed now never gets one, whatever else changed.
                        if (activityItemExisting == null)
                        {
                            //This is a new activity - so just do a signature for it if it was also 'performed'
                            requireNewSig = activityItem.Performed;
                        }
                        else
                        {
                            //The activity already exists, so compare the performed stuff
                            if (activityItem.Performed)
                            {
                                requireNewSig = !activityItemExisting.Performed ||
                                                    activityItem.PerformedDate != activityItemExisting.PerformedDate ||
                                                    activityItem.OutcomeID != activityItemExisting.OutcomeID ||
                                                    activityItem.PerformedByPersonID != activityItemExisting.PerformedByPersonID ||
                                                    activityItem.PerformedBySupplierID != activityItemExisting.PerformedBySupplierID;
                            }
                        }


                        if (requireNewSig)
                        {
                            // The item ID ties the signature to the activity item; the first text
                            // is the equipment's friendly name joined to the activity label, and
                            // the second is the label alone.
                            unchangedObject.SignatureData.AddNewSignature(activityItem.ID, CActivityPerformedSignatureName, string.Format("{0} - {1}", FriendlyNameHelper.GetFriendlyName(unchangedObject), GetActivityItemLabel(activityItem, activityDefinition)), GetActivityItemLabel(activityItem, activityDefinition), spActivityPerformed.Meaning, 1);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Joins the activity type description and PerformedDateTime with " - ", the date as
        /// two-digit day, abbreviated month and four-digit year; with no format provider given, the
        /// month name follows the current culture.
        /// </summary>
        string GetActivityItemLabel(ActivityItem activity, ActivityDefinition activityDef)
        {
            return string.Format("{0} - {1}",
                activityDef.ActivityTypeDescription,
                activity.PerformedDateTime.ToString("dd MMM yyyy"));
        }

        #endregion
    }
}
