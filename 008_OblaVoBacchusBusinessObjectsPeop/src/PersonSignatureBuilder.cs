/*
 * Compares a person being saved with the server's copy of that person and records signature
 * entries for the differences. BuildSignatures looks up four configured signature points by name
 * and gathers requirement and training-event differences. For each active point it passes the
 * matching changed items to InsertSignatures, which formats a name and description per item and
 * adds it to the saved person's SignatureData. Matching between the two states relies on each
 * child type's Equals, and on GetHashCode for Except. ExtractChildCollections first copies the
 * non-generic child collections into typed collections so LINQ can compare them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using CBB = OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    public class PersonSignatureBuilder : IModuleSignatureBuilder
    {
        /// <summary>
        /// These strings are the keys looked up in signaturePoints, so they must match its entries
        /// exactly. The requirement-removed name also serves for removed events.
        /// </summary>
        private const string CompletedEventAddedSignatureName = "Completed Event Added";
        private const string RequirementCompletedEventRemovedSignatureName = "Event/Completed Requirement Removed";
        private const string RequirementCompletedSignatureName = "Requirement Completed";
        private const string CompetencyStatusChangedSignatureName = "Competency Status Changed";

        public void BuildSignatures(object saveObject, object serverState, ListDictionary signaturePoints)
        {
            // Anything other than two Person objects produces no signatures.
            if (!(saveObject is Person) || !(serverState is Person))
            {
                return;
            }

            var savePerson = saveObject as Person;
            var serverPerson = serverState as Person;
            List<PersonTrainingEvent> newCompletedEvents, removedEvents;
            List<PersonRequirement> newCompletedReq, removedReqs;
            List<PersonCompetency> newStatusCompetencies;
            
            var completedEventAddedSignature = signaturePoints[CompletedEventAddedSignatureName] as SignaturePointInfo;
            var requirementDeletedRemovedSignature = signaturePoints[RequirementCompletedEventRemovedSignatureName] as SignaturePointInfo;
            var requirementCompletedSignature = signaturePoints[RequirementCompletedSignatureName] as SignaturePointInfo;
            var competencyStatusChangedSignature = signaturePoints[CompetencyStatusChangedSignatureName] as SignaturePointInfo;
            // Requirement and event differences are always computed, even when none of their
            // signature points is active. Competency differences are computed only inside their
            // own branch.
            CheckPersonRequirementsChanged(savePerson, serverPerson, out newCompletedReq, out removedReqs);
            CheckPersonTrainingEventsChanged(savePerson, serverPerson, out newCompletedEvents, out removedEvents);
            if (completedEventAddedSignature != null && completedEventAddedSignature.IsActive)
            {
                // The trailing integer is the subtype passed through to AddNewSignature: 1 here, 4
                // for completed requirements, 2 for removals and 8 for competency status changes.
                // Only completed requirements also put the completed date into the description.
                InsertSignatures(savePerson, newCompletedEvents, completedEventAddedSignature, 
                    CompletedEventAddedSignatureName, 1);
            }
            if (requirementCompletedSignature != null && requirementCompletedSignature.IsActive)
            {
                InsertSignatures(savePerson, newCompletedReq, requirementCompletedSignature,
                    RequirementCompletedSignatureName, 4, true);
            }
            if (requirementDeletedRemovedSignature != null && requirementDeletedRemovedSignature.IsActive)
            {
                // Removed events and removed completed requirements share one signature point, one
                // name and one subtype.
                InsertSignatures(savePerson, removedEvents, requirementDeletedRemovedSignature,
                    RequirementCompletedEventRemovedSignatureName, 2);
                InsertSignatures(savePerson, removedReqs, requirementDeletedRemovedSignature,
                    RequirementCompletedEventRemovedSignatureName, 2);
            }
            if (competencyStatusChangedSignature != null && competencyStatusChangedSignature.IsActive)
            {
                CheckPersonCompetenciesChanged(savePerson, serverPerson, out newStatusCompetencies);
                InsertSignatures(savePerson, newStatusCompetencies, competencyStatusChangedSignature,
                    CompetencyStatusChangedSignatureName, 8);
            }
        }

        /// <summary>
        /// One signature is added per child, and an empty or null list adds nothing. Title,
        /// CompletedDate and StatusDescription are read by reflection; any the type lacks stay null
        /// and drop out of the text, since string.Format writes null as empty. Example: person "P
        /// Q", title "T", status "S" and date "D" with insertCompletedDate give the description "P
        /// Q - T - S - D" and the name "&lt;signatureName&gt; - S". Without a status the name is
        /// just signatureName.
        /// </summary>
        private void InsertSignatures<T>(Person savePerson, List<T> childList, SignaturePointInfo signaturePointInfo,
            string signatureName, int personSignatureSubtype, bool insertCompletedDate = false)
        {
            if (childList != null && childList.Count > 0)
            {
                foreach (var child in childList)
                {
                    string title = ExtractPropertyValue("Title", child);
                    string completedDate = ExtractPropertyValue("CompletedDate", child);
                    // Each optional part carries its own " - " prefix, so a missing value leaves
                    // no stray separator.
                    string compDateWithFormat = completedDate != null ? string.Format(" - {0}", completedDate) : null;
                    string statusDescription = ExtractPropertyValue("StatusDescription", child);
                    string statusWithFormat = statusDescription != null ? string.Format(" - {0}", statusDescription) : null;
                    string description = string.Format("{0} - {1}{2}{3}", savePerson.FullName, title, statusWithFormat,
                        insertCompletedDate ? compDateWithFormat : null);

                    savePerson.SignatureData.AddNewSignature(savePerson.ID,
                        string.Format("{0}{1}", signatureName, statusWithFormat), description,
                        title, signaturePointInfo.Meaning, personSignatureSubtype, completedDate);
                }
            }
        }

        /// <summary>
        /// Looks the property up on the compile-time type T rather than the item's runtime type. A
        /// property declared only on a subclass is therefore not found, and null is returned.
        /// </summary>
        private string ExtractPropertyValue<T>(string propertyName, T childItem)
        {
            string returnValue = null;
            PropertyInfo propInfo = typeof (T).GetProperty(propertyName);
            if (propInfo != null)
            {
                returnValue = propInfo.GetValue(childItem, null).ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Produces two results. The first holds events present in both states whose CompletedDate
        /// differs, plus events present only in the saved state. The second holds events present
        /// only on the server. Example: server {A dated d1, B} and saved {A dated d2, C} give new
        /// [A, C] and removed [B]. Unlike requirements, events are not filtered on having a
        /// completed date.
        /// </summary>
        private void CheckPersonTrainingEventsChanged(Person savePerson, Person serverPerson, 
            out List<PersonTrainingEvent> newCompletedEvents, out List<PersonTrainingEvent> removedEvents)
        {
            var savePersonEventsCollection = new Collection<PersonTrainingEvent>();
            var serverPersonEventCollection = new Collection<PersonTrainingEvent>();
            newCompletedEvents = new List<PersonTrainingEvent>();
            // If either person is null, both collections stay empty and every result list comes
            // back empty.
            if (savePerson != null && serverPerson != null)
            {
                ExtractChildCollections<PersonTrainingEvent, PersonTrainingEventsCollection>
                    (savePerson.AllTrainingEvents, serverPerson.AllTrainingEvents,
                    savePersonEventsCollection, serverPersonEventCollection);
            }
            foreach (var completedEvent in savePersonEventsCollection)
            {
                PersonTrainingEvent serverEvent = serverPersonEventCollection.FirstOrDefault(uR => uR.Equals(completedEvent));
                if (serverEvent != null && !serverEvent.CompletedDate.Equals(completedEvent.CompletedDate))
                {
                    //Completed Date changed therefore add it to signature list
                    newCompletedEvents.Add(completedEvent);
                }
            }
            //add new Completed events 
            newCompletedEvents.AddRange(savePersonEventsCollection.Except(serverPersonEventCollection).ToList());
            removedEvents = serverPersonEventCollection.Except(savePersonEventsCollection).ToList();
        }


        private void CheckPersonRequirementsChanged(Person savePerson, Person serverPerson,
            out List<PersonRequirement> newCompletedRequirementsList, out List<PersonRequirement> removedRequirements)
        {           
            var savePersonReqCollection = new Collection<PersonRequirement>();
            var serverPersonReqCollection = new Collection<PersonRequirement>();
            newCompletedRequirementsList = new List<PersonRequirement>();
            if (savePerson != null && serverPerson != null)
            {
                ExtractChildCollections<PersonRequirement, PersonRequirementsList>(
                    savePerson.Requirements, serverPerson.Requirements,
                    savePersonReqCollection, serverPersonReqCollection);
            }

            // Only saved requirements with a non-empty CompletedDate are compared, so clearing the
            // date on an existing requirement adds nothing here.
            foreach (var completedRequirement in savePersonReqCollection.Where(pR => !string.IsNullOrEmpty(pR.CompletedDate)))
            {
                PersonRequirement serverReq = serverPersonReqCollection.FirstOrDefault(uR => uR.Equals(completedRequirement));
                if (serverReq != null && !serverReq.CompletedDate.Equals(completedRequirement.CompletedDate))
                {
                    //Completed Date changed therefore add it to signature list
                    newCompletedRequirementsList.Add(completedRequirement);
                }
            }
            //completed requirements might be new and added before server state therefore return done list                                    
            
            var newRequirements = savePersonReqCollection.Except(serverPersonReqCollection).ToList();
            // Requirements new in the saved state count only if already completed. Removed ones
            // count only if they had been completed on the server.
            newCompletedRequirementsList.AddRange(newRequirements.Where(nR => !string.IsNullOrEmpty(nR.CompletedDate)));  
            removedRequirements = serverPersonReqCollection.Except(savePersonReqCollection).Where(r=>!string.IsNullOrEmpty(r.CompletedDate)).ToList();
        }

        private void CheckPersonCompetenciesChanged(Person savePerson, Person serverPerson,
            out List<PersonCompetency> newCompetenciesChanged)
        {
            var savePersonCompCollection = new Collection<PersonCompetency>();
            var serverPersonCompCollection = new Collection<PersonCompetency>();
            newCompetenciesChanged = new List<PersonCompetency>();
            if (savePerson != null && serverPerson != null)
            {
                ExtractChildCollections<PersonCompetency, PersonCompetenciesCollection>(
                    savePerson.Competencies, serverPerson.Competencies,
                    savePersonCompCollection, serverPersonCompCollection);
            }

            // A matched competency qualifies whenever its StatusID differs, whatever the old or
            // new value. A competency present only in the saved state qualifies when its StatusID
            // is not -1.
            foreach (var competency in savePersonCompCollection)
            {
                PersonCompetency serverComp = serverPersonCompCollection.FirstOrDefault(uR => uR.Equals(competency));
                if (serverComp != null)
                {
                    if (!serverComp.StatusID.Equals(competency.StatusID))
                    {
                        //comp status changed therefore add it to signature list
                        newCompetenciesChanged.Add(competency);
                    }                    
                }
            }
            //new competencies with a status are added as well
            newCompetenciesChanged.AddRange(
                savePersonCompCollection.Except(serverPersonCompCollection).Where(newCompetency => newCompetency.StatusID != -1));
        }

        /// <summary>
        /// The foreach casts each element to T, so a collection holding a different element type
        /// throws InvalidCastException. Order is kept and nothing is deduplicated.
        /// </summary>
        private void ExtractChildCollections<T, TU>(TU savePersonChildCollection, TU serverPersonChildCollection, ICollection<T> savePersonChildItemsCollection, ICollection<T> serverPersonChildItemsCollection)
            where TU : IEnumerable
        {
            foreach (T childItem in savePersonChildCollection)
            {
                savePersonChildItemsCollection.Add(childItem);                
            }
            foreach (T childItem in serverPersonChildCollection)
            {
                serverPersonChildItemsCollection.Add(childItem);                
            }
        }
    }
}
