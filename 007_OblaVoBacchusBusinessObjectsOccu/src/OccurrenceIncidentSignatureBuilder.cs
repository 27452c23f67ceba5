/*
 * Decides which closure signatures a save of an incident needs by comparing the saved incident,
 * each of its stages and each stage's actions with the matching server copy. The three signature
 * points are read by name from the passed dictionary, and a level is checked only when its point
 * is active. Stages are matched to server stages by ID, and actions are matched only within the
 * matched server stage, so a stage absent from the server copy treats all its closed actions as
 * newly closed. Every signature is added to the incident's SignatureData, whatever level closed,
 * keyed by the closed item's ID.
 */
using System;
using System.Collections.Specialized;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    public class OccurrenceIncidentSignatureBuilder : IModuleSignatureBuilder
    {
        /// <summary>
        /// These names are both the keys looked up in signaturePoints and the names stored on each
        /// added signature, so a change here must match the keys the caller supplies.
        /// </summary>
        private const string CIncidentClosedSignatureName = "Incident Closure";
        private const string CStageClosedSignatureName = "Incident Stage Closure";
        private const string CActionClosedSignatureName = "Incident Action Closure";

        /// <summary>
        /// Returns without adding anything unless the saved object is an incident and the server copy,
        /// if there is one, is an incident too. A point is added for
        /// a newly closed item, or for a closed item whose closer or close date differs from the
        /// server copy.
        /// </summary>
        public void BuildSignatures(object saveObject, object serverState, ListDictionary signaturePoints)
        {
            var saveDossier = saveObject as OccurrenceIncident;
            if (saveDossier == null || (serverState != null && !(serverState is OccurrenceIncident)))
            {
                return;
            }
            var saveDossierDescription = FriendlyNameHelper.GetFriendlyName(saveDossier);
            var serverDossier = serverState as OccurrenceIncident;

            #region Incident Closed

            // The looked-up value is used without a null check, so signaturePoints must hold a
            // SignaturePointInfo under this name.
            var incidentClosedSignaturePoint = signaturePoints[CIncidentClosedSignatureName] as SignaturePointInfo;
            if (incidentClosedSignaturePoint.IsActive)
            {
                var add = false;
                // True only when no server copy is passed; the save of a new incident passes a blank one.
                if (serverDossier == null)
                {
                    add = saveDossier.Closed;
                }
                else if (saveDossier.Closed)
                {
                    // Example: the server copy was closed by person 5 and the save is closed by
                    // person 7 on the same date, so a point is added. If the closer and the date
                    // both match, nothing is added. A save that is not closed never adds, even
                    // when the server copy was closed.
                    add = !serverDossier.Closed || saveDossier.ClosedByPersonID != serverDossier.ClosedByPersonID || saveDossier.ClosedDate != serverDossier.ClosedDate;
                }

                if (add)
                {
                    saveDossier.SignatureData.AddNewSignature(saveDossier.ID, CIncidentClosedSignatureName, saveDossierDescription, saveDossierDescription, incidentClosedSignaturePoint.Meaning, (int)OccurrenceActionSubTypes.OccurrenceIncidentClosedSignature);
                }
            }

            #endregion

            #region Stage/Action Closed

            var stageClosedSignaturePoint = signaturePoints[CStageClosedSignatureName] as SignaturePointInfo;
            var actionClosedSignaturePoint = signaturePoints[CActionClosedSignatureName] as SignaturePointInfo;
            if (saveDossier.Stages != null)
            {
                foreach (var saveStage in saveDossier.Stages)
                {
                    var saveStageDescription = FriendlyNameHelper.GetFriendlyName(saveStage);
                    // With no server copy, serverStage is null for every stage, so each closed
                    // stage is handled as newly closed.
                    var serverStage = serverDossier?.Stages.ItemByID(saveStage.ID);
                    #region Stage Closed

                    if (stageClosedSignaturePoint.IsActive)
                    {
                        var add = false;
                        if (serverStage == null)
                        {
                            add = saveStage.Closed;
                        }
                        else if (saveStage.Closed)
                        {
                            add = !serverStage.Closed || saveStage.ClosedByPersonID != serverStage.ClosedByPersonID || saveStage.ClosedDate != serverStage.ClosedDate;
                        }

                        if (add)
                        {
                            // The first description joins the incident and stage names with " - ",
                            // and the second is the stage name alone.
                            saveDossier.SignatureData.AddNewSignature(saveStage.ID, CStageClosedSignatureName, $"{saveDossierDescription} - {saveStageDescription}", saveStageDescription, stageClosedSignaturePoint.Meaning, (int)OccurrenceActionSubTypes.OccurrenceIncidentStageClosedSignature);
                        }
                    }

                    #endregion

                    #region Action Closed

                    // Actions are checked even when the stage point is inactive, because only the
                    // action point's own flag gates them.
                    if (actionClosedSignaturePoint.IsActive && saveStage.Actions != null)
                    {
                        foreach (var saveAction in saveStage.Actions)
                        {
                            var saveActionDescription = FriendlyNameHelper.GetFriendlyName(saveAction);

                            // The lookup searches only the matched server stage, so an action held
                            // under a different stage on the server counts as having no server
                            // copy.
                            var serverAction = serverStage?.Actions.ItemByID(saveAction.ID);

                            var add = false;
                            if (serverAction == null)
                            {
                                add = saveAction.Closed;
                            }
                            else if (saveAction.Closed)
                            {
                                add = !serverAction.Closed || saveAction.ClosedByPersonID != serverAction.ClosedByPersonID || saveAction.ClosedDate != serverAction.ClosedDate;
                            }

                            if (add)
                            {
                                // The action's description pairs the incident name with the action
                                // name and leaves out the stage name.
                                saveDossier.SignatureData.AddNewSignature(saveAction.ID, CActionClosedSignatureName, $"{saveDossierDescription} - {saveActionDescription}", saveActionDescription, actionClosedSignaturePoint.Meaning, (int)OccurrenceActionSubTypes.OccurrenceIncidentStageActionClosedSignature);
                            }
                        }
                    }

                    #endregion
                }
            }


            #endregion
        }
    }
}
