/*
 * Decides which electronic signatures a TrainingEvent save needs by comparing the client copy
 * being saved with the server copy. BuildSignatures looks up two signature points by name and
 * passes each to a check method. For each point that is present and active, signatures are added
 * to the client event's SignatureData. The evaluation check adds one per attendee whose evaluation
 * is newly completed or has changed fields. The event check adds one when the completed date is
 * newly set or changed, or when attendees are added under an unchanged completed date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Collections;
using System.Data.SqlClient;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
    public class TrainingEventSignatureBuilder : OblaVo.Bacchus.BusinessObjects.Common.IModuleSignatureBuilder
    {
        /// <summary>
        /// Each name is both the key looked up in signaturePoints and the signature name stored on
        /// each new signature.
        /// </summary>
        private const string CompletedTrainingEvaluationSignatureName = "Completed Training Evaluation";
        private const string CompletedTrainingEventsSignatureName = "Completed Training Event";

        public void BuildSignatures(object saveObject, object serverState, System.Collections.Specialized.ListDictionary signaturePoints)
        {
            // No signatures are added unless both arguments are TrainingEvent instances; a null
            // argument also fails the is test.
            if (!(saveObject is TrainingEvent)||!(serverState is TrainingEvent))
            {
                return;
            }
            TrainingEvent clientTrainingEvent = saveObject as TrainingEvent;
            TrainingEvent serverTrainingEvent = serverState as TrainingEvent;

            // A missing key or a value of another type gives null, which the check methods treat
            // as inactive.
            Bacchus.Security.Common.SignaturePointInfo completedEvaluationSignaturePointInfo = signaturePoints[CompletedTrainingEvaluationSignatureName] as Bacchus.Security.Common.SignaturePointInfo;
            CheckForCompletedEvaluations(clientTrainingEvent, serverTrainingEvent, completedEvaluationSignaturePointInfo);

            Bacchus.Security.Common.SignaturePointInfo completedTrainingEventsignaturePointInfo = signaturePoints[CompletedTrainingEventsSignatureName] as Bacchus.Security.Common.SignaturePointInfo;
            CheckForCompletedTrainingEvents(clientTrainingEvent, serverTrainingEvent, completedTrainingEventsignaturePointInfo);
        }
        private void CheckForCompletedEvaluations(TrainingEvent clientTrainingEvent, TrainingEvent serverTrainingEvent,
            OblaVo.Bacchus.Security.Common.SignaturePointInfo signatureInfo)
        {
            if (signatureInfo == null || !signatureInfo.IsActive)
                return;
            IEnumerable<Attendee> changed = this.GetCompletedEvaluations(clientTrainingEvent, serverTrainingEvent);
            // For example, title "Safety", completed date D and attendee "Lee" give the summary
            // "Safety - D - Lee".
            foreach (string name in changed.Select(childItem => childItem.FriendlyName))
            {
                clientTrainingEvent.SignatureData.AddNewSignature(clientTrainingEvent.ID, CompletedTrainingEvaluationSignatureName, String.Format("{0} - {1} - {2}", clientTrainingEvent.Title, clientTrainingEvent.CompletedDate, name), name, signatureInfo.Meaning, (short)TrainingSignatureTypes.TraininigEvaluationCompletedSignature);
            }
        }

        private static void CheckForCompletedTrainingEvents(TrainingEvent clientTrainingEvent, TrainingEvent serverTrainingEvent,
            OblaVo.Bacchus.Security.Common.SignaturePointInfo signatureInfo)
        {
            if (signatureInfo == null || !(signatureInfo.IsActive))
                return;
            if (!GetTrainingEventChanged(clientTrainingEvent, serverTrainingEvent))
                return;

            // Here the event's completed date is passed in the argument position that carries the
            // attendee name in the evaluation signature.
            clientTrainingEvent.SignatureData.AddNewSignature(clientTrainingEvent.ID, CompletedTrainingEventsSignatureName,
                String.Format("{0} - {1}", clientTrainingEvent.Title, clientTrainingEvent.CompletedDate), clientTrainingEvent.CompletedDate, signatureInfo.Meaning, (short)TrainingSignatureTypes.TraininigEventCompletedSignature);

        }
        /// <summary>
        /// Collects client attendees that have an evaluation completed date and either differ from
        /// their server match or have no server match.
        /// </summary>
        private IEnumerable<Attendee> GetCompletedEvaluations(TrainingEvent clientTrainingEvent, TrainingEvent serverTrainingEvent)
        {
            var completedDatesChanged = new List<Attendee>();
            var clientAttendees = new List<Attendee>();
            var serverAttendees = new List<Attendee>();

            if (clientTrainingEvent != null)
            {
                clientAttendees.AddRange(clientTrainingEvent.Attendees.OfType<Attendee>());
            }
            if (serverTrainingEvent != null)
            {
                serverAttendees.AddRange(serverTrainingEvent.Attendees.OfType<Attendee>());
            }

            foreach (var client in clientAttendees)
            {
                // Attendees without an evaluation completed date never produce a signature.
                if (string.IsNullOrEmpty(client.EvaluationCompletedDate))
                    continue;

                // Matching relies on Attendee.Equals; a client attendee with no server match is
                // skipped here and picked up by the Except step below.
                var server = serverAttendees.FirstOrDefault(uR => uR.Equals(client));
                if (server == null)
                {
                    continue;
                }
                // Skipped only when all three of these fields and all seven evaluation fields
                // below are equal; any single difference flags the attendee.
                if (server.EvaluationCompletedDate.Equals(client.EvaluationCompletedDate)
                    && server.CertificateNumber.Equals(client.CertificateNumber)
                    && server.Attachment.AttachmentEquals(client.Attachment)
                    )
                {
                    if (server.AttendeeCost.Equals(client.AttendeeCost)
                        && server.RenewByDate.Equals(client.RenewByDate)
                        && server.EvaluationComments.Equals(client.EvaluationComments)
                        && server.EventRating.Equals(client.EventRating)
                        && server.TrainerRating.Equals(client.TrainerRating)
                        && server.OverallRating.Equals(client.OverallRating)
                        && server.Evaluation.Attachment.AttachmentEquals(client.Evaluation.Attachment))
                        continue;
                }
                completedDatesChanged.Add(client);
            }
           
           // Adds attendees missing from the server list (by Except, which uses Equals and
           // GetHashCode). These were skipped in the loop, so none is added twice.
           completedDatesChanged.AddRange(clientAttendees.Except(serverAttendees).Where(a => !(string.IsNullOrEmpty(a.EvaluationCompletedDate))).ToList());

            return completedDatesChanged;
        }

        private static bool GetTrainingEventChanged(TrainingEvent clientTrainingEvent, TrainingEvent serverTrainingEvent)
        {
            // True only for a client event with a completed date and no server copy.
            var completedDateChanged = serverTrainingEvent == null && !string.IsNullOrEmpty(clientTrainingEvent.CompletedDate);

            // Only a non-empty client date counts. Server "" and client "X" gives true, while
            // server "X" and client "" gives false.
            var cancelledDateChanged = serverTrainingEvent != null
                                               && clientTrainingEvent != null
                                               && !string.IsNullOrEmpty(clientTrainingEvent.CompletedDate)
                                               && clientTrainingEvent.CompletedDate !=
                                                  serverTrainingEvent.CompletedDate;
            if (cancelledDateChanged)
                return true;

            // Requires an unchanged, non-empty completed date and at least one client attendee
            // absent from the server list. Removing attendees alone does not trigger a signature.
            var attendeesChanged = clientTrainingEvent != null
                                           && !string.IsNullOrEmpty(clientTrainingEvent.CompletedDate)
                                           && serverTrainingEvent != null
                                           && !string.IsNullOrEmpty(serverTrainingEvent.CompletedDate)
                                           && clientTrainingEvent.CompletedDate == serverTrainingEvent.CompletedDate
                                           && clientTrainingEvent.Attendees.OfType<Attendee>()
                                           .Except(serverTrainingEvent.Attendees.OfType<Attendee>()).Any();

            return completedDateChanged || attendeesChanged;
        }
    }
}
