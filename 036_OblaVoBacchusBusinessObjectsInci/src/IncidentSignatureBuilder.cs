/*
 * Decides which signatures a save of an incident needs by comparing the incident being saved with
 * its server copy. There are three named signature points, and for each one that is active it adds
 * a signature to the saved incident's SignatureData in two cases. The first is when the incident
 * or a stage is newly closed, or an action newly completed. The second is when such an item stays
 * closed but a field tied to its closure changed. Stages and their actions are visited only when
 * the saved incident's stage list is loaded, and each is matched to its server copy by ID.
 */
using System;
using System.Collections.Specialized;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    public class IncidentSignatureBuilder : IModuleSignatureBuilder
    {
        private const string CCAPAClosedSignatureName = "CA/PA Closure";
		private const string CStageClosedSignatureName = "CA/PA Stage Closure";
		private const string CActionClosedSignatureName = "CA/PA Action Closure";

        public void BuildSignatures(object saveObject, object serverState, ListDictionary signaturePoints)
        {
            // Both arguments must be incidents; anything else leaves the signatures untouched.
            if (!(saveObject is Incident) || !(serverState is Incident))
            {
                return;
            }

			string saveIncidentFriendlyName, saveStageFriendlyName, saveActionFriendlyName;

            Incident newIncident = saveObject as Incident;
			saveIncidentFriendlyName = FriendlyNameHelper.GetFriendlyName(newIncident);
            Incident serverIncident = serverState as Incident;

			// signaturePoints must hold an entry under each of the three names, because IsActive
			// is read from every lookup without a check.
			SignaturePointInfo spCAPAClosed = (SignaturePointInfo)signaturePoints[CCAPAClosedSignatureName];
            if (spCAPAClosed.IsActive)
            {
                bool addSignature = false;
                if (serverIncident == null)
                {
                    addSignature = newIncident.Closed;
                }
                else if (newIncident.Closed)
                {
                    // A closed incident is signed again when the closer or close date changed. For
                    // example, closed on the server by person 5 and saved as closed by person 8
                    // adds a signature, while the same closer and date adds none.
                    addSignature = !serverIncident.Closed ||
                        newIncident.ClosedByPersonID != serverIncident.ClosedByPersonID ||
                        newIncident.ClosedDate != serverIncident.ClosedDate;
                }

                if (addSignature)
                {
                    newIncident.SignatureData.AddNewSignature(newIncident.ID, CCAPAClosedSignatureName,
                        saveIncidentFriendlyName, saveIncidentFriendlyName, spCAPAClosed.Meaning,
						(int)BacchusClassType.BacchusIncident);
                }
            }

			SignaturePointInfo spStageClosed = (SignaturePointInfo)signaturePoints[CStageClosedSignatureName];
			SignaturePointInfo spActionClosed = (SignaturePointInfo)signaturePoints[CActionClosedSignatureName];
			// When stages are not loaded, no stage or action signature is considered, even if
			// those points are active.
			if( newIncident.IncidentStagesCollectionLoaded )
			{
				foreach( IncidentStage newStage in newIncident.IncidentStagesCollection )
				{
					saveStageFriendlyName = FriendlyNameHelper.GetFriendlyName(newStage);
					// A stage with no server counterpart gives null here and is then signed only
					// if it is already closed.
					IncidentStage serverStage = serverIncident.IncidentStagesCollection.ItemByID(newStage.ID) as IncidentStage;

					if (spStageClosed.IsActive)
					{
						bool addSignature = false;
						if (serverStage == null)
						{
							addSignature = newStage.Closed;
						}
						else if (newStage.Closed)
						{
							// A closed stage is re-signed if its closer, close date, target date,
							// owner or summary differs from the server copy. Editing only the
							// summary of a stage closed on both sides still adds a signature.
							addSignature = !serverStage.Closed ||
								newStage.ClosedByPersonID != serverStage.ClosedByPersonID ||
								newStage.ClosedDate != serverStage.ClosedDate ||
								newStage.TargetDateTime != serverStage.TargetDateTime ||
								newStage.OwnerPersonID != serverStage.OwnerPersonID ||
								newStage.Summary != serverStage.Summary;
						}

						if (addSignature)
						{
							// The description joins the two friendly names, so names X and Y give
							// "X - Y". The last argument records the class type of the signed
							// item.
							newIncident.SignatureData.AddNewSignature(newStage.ID, CStageClosedSignatureName,
								string.Format("{0} - {1}", saveIncidentFriendlyName, saveStageFriendlyName), saveStageFriendlyName, spStageClosed.Meaning,
								(int)BacchusClassType.BacchusIncidentStage);
						}
					}

					if (spActionClosed.IsActive)
					{
						// Actions are checked whether or not the stage signature point is active.
						foreach (IncidentStageAction newStageAction in newStage.IncidentStageActionsCollection )
						{
							saveActionFriendlyName = FriendlyNameHelper.GetFriendlyName(newStageAction);
							// For a stage missing on the server, every action counts as new and is
							// signed only if completed.
							IncidentStageAction serverStageAction = serverStage != null ? serverStage.IncidentStageActionsCollection.ItemByID(newStageAction.ID) as IncidentStageAction : null;

							bool addSignature = false;
							if (serverStageAction == null)
							{
								addSignature = newStageAction.Completed;
							}
							else if (newStageAction.Completed)
							{
								// For actions, details and response details join the compared
								// fields.
								addSignature = !serverStageAction.Completed ||
									newStageAction.CompletedByPersonID != serverStageAction.CompletedByPersonID ||
									newStageAction.CompletedDate != serverStageAction.CompletedDate ||
									newStageAction.TargetDateTime != serverStageAction.TargetDateTime ||
									newStageAction.OwnerPersonID != serverStageAction.OwnerPersonID ||
									newStageAction.Details != serverStageAction.Details ||
									newStageAction.ResponseDetails != serverStageAction.ResponseDetails;
							}

							if (addSignature)
							{
								newIncident.SignatureData.AddNewSignature(newStageAction.ID, CActionClosedSignatureName,
									string.Format("{0} - {1}", saveIncidentFriendlyName, saveActionFriendlyName), saveActionFriendlyName, spActionClosed.Meaning,
									(int)BacchusClassType.BacchusIncidentStageAction);
							}
						}
					}
				}
			}
        }
    }
}
