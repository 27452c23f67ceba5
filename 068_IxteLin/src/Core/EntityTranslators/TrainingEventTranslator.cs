/*
 * Translates training events between the business object and the service contract.
 * ObjectToContract copies the header fields, broken rules and attendees. UpdateObjectFromContract
 * checks four required fields, copies the valid ones onto the business object and records an Error
 * broken rule for each invalid one. It then adds each contract attendee after looking the person
 * up by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Training;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Core.EntityTranslators
{
    public class TrainingEventTranslator
    {
        /// <summary>
        /// Backing field for Resolver, created on first read.
        /// </summary>
        private ReferenceListItemResolver mResolver;
        /// <summary>
        /// Creates the resolver on first access and reuses it afterwards.
        /// </summary>
        internal ReferenceListItemResolver Resolver
        {
            get
            {
                if (mResolver == null)
                {
                    mResolver = new ReferenceListItemResolver();
                }
                return mResolver;
            }
        }

        internal Contracts.Data.TrainingEvent ObjectToContract(OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent boTrainingEvent)
        {
            Contracts.Data.TrainingEvent retVal = new Contracts.Data.TrainingEvent
            {
                ID = boTrainingEvent.ID,
                TrainingEventTitle = boTrainingEvent.Title,
                CompletedDate = boTrainingEvent.CompletedDateTime,
                EventTemplateID = boTrainingEvent.EventTemplateID
            };

            List<BrokenRule> brokenRuleList = new List<BrokenRule>();
            // A null broken-rules collection yields an empty array, never null.
            if (boTrainingEvent.BrokenRulesCollection != null)
            {
                foreach (CSLA.BrokenRules.Rule brokenRule in boTrainingEvent.BrokenRulesCollection)
                {
                    brokenRuleList.Add(BrokenRulesTranslator.ObjectToContract(brokenRule));
                }
            }
            retVal.BrokenRules = brokenRuleList.ToArray();

            List<Contracts.Data.Attendee> attendees = new List<Contracts.Data.Attendee>();
            // When there are no attendees, Attendees is still set to an empty array rather than
            // null.
            if (boTrainingEvent.AttendeesCount > 0)
            {
                foreach (OblaVo.Bacchus.BusinessObjects.Training.Attendee attendee in boTrainingEvent.Attendees)
                {
                    attendees.Add(new Contracts.Data.Attendee
                    {
                        ID = attendee.ID,
                        DepartmentOrganisationName = attendee.DepartmentOrganisationName,
                        PersonName = attendee.FullName
                    });
                }
            }
            retVal.Attendees = attendees.ToArray();
            return retVal;
        }

        /// <summary>
        /// Invalid fields do not stop processing: each one adds an Error rule, and every valid
        /// field is still written to the business object. Callers must check the returned list
        /// before saving.
        /// </summary>
        internal IEnumerable<BrokenRule> UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent to, Contracts.Data.TrainingEvent from)
        {
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();

            // DateTime.MinValue, the default of an unset date, counts as empty and is rejected
            // like null. Accepted dates are passed on as strings formatted with the current
            // culture.
            if (from.CompletedDate != null && from.CompletedDate > DateTime.MinValue)
            {
                to.CompletedDate = from.CompletedDate.ToString();
            }
            else
            {
                brokenRuleList.Add(new BrokenRule
                {
                    Description = "Completed date cannot be empty or null",
                    Severity = BrokenRuleSeverity.Error,
                    PropertyName = from.CompletedDate.ToString()
                });
            }

            // Zero or negative template IDs are rejected, and the event keeps its current
            // template.
            if (from.EventTemplateID > 0)
            {
                to.EventTemplateID = from.EventTemplateID;
            }
            else
            {
                brokenRuleList.Add(new BrokenRule
                {
                    Description = "Training Event Template ID cannot be empty or null",
                    Severity = BrokenRuleSeverity.Error,
                    PropertyName = from.ID.ToString()
                });
            }

            // Same rule as the completed date: null or MinValue adds an Error rule, and anything
            // else is stored as a string.
            if (from.ScheduledDate != null && from.ScheduledDate > DateTime.MinValue)
            {
                to.ScheduledDate = from.ScheduledDate.ToString();
            }
            else
            {
                brokenRuleList.Add(new BrokenRule
                {
                    Description = "Scheduled date cannot be empty or null",
                    Severity = BrokenRuleSeverity.Error,
                    PropertyName = from.ScheduledDate.ToString()
                });
            }

            // A null or empty title adds an Error rule, and the existing title is kept.
            if (!String.IsNullOrEmpty(from.TrainingEventTitle))
            {
                to.Title = from.TrainingEventTitle;
            }
            else
            {
                brokenRuleList.Add(new BrokenRule
                {
                    Description = "Event title cannot be empty or null",
                    Severity = BrokenRuleSeverity.Error,
                    PropertyName = from.TrainingEventTitle
                });
            }

            // Attendees are appended to the event's existing ones. A null or empty array adds
            // nothing and removes nothing.
            if (from.Attendees != null && from.Attendees.Length > 0)
            {
                foreach (Contracts.Data.Attendee attendee in from.Attendees)
                {
                    // Each attendee ID gets its own person lookup, and the first entry of the
                    // result is added as the attendee.
                    var lkup = PersonLookupList.GetPersonLookupList(attendee.ID);
                    to.Attendees.AddNewAttendee(lkup[0]);
                }
            }

            return brokenRuleList;
        }
    }
}
