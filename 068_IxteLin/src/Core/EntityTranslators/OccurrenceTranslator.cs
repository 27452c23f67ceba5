/*
 * Converts occurrence business objects into service contract objects, and applies incoming
 * contract data back onto an existing business object. Going outbound, ObjectToContract copies the
 * header fields and then maps data fields, notes, attachments and broken rules through the sibling
 * translators. Going inbound, UpdateObjectFromContract resolves names to IDs through the resolver,
 * loads the report form for the report type, copies header values and data fields, and merges
 * notes. It collects most lookup problems as broken rules instead of throwing. The element list
 * and resolver are created lazily and shared by both directions, and the update path fills the
 * element list from the report form before using it to map data field names.
 */
using System;
using System.Collections.Generic;
using Contract = IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Core;
using System.Linq;                              // Required for Lambda Extensions
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;
using IxteLin.Core.Resources;

namespace IxteLin.Core.EntityTranslators
{
    public class OccurrenceTranslator
    {
        /// <summary>
        /// Element list passed to DataFieldTranslator. It is created on first access through
        /// ElementList, and during updates it is repopulated from the report form's delimited
        /// string.
        /// </summary>
        private UIElementList mElementList;
        /// <summary>
        /// Maps managed list names such as report types, people and locations to IDs. It can be
        /// injected through the constructor or created on first use.
        /// </summary>
        private ReferenceListItemResolver mResolver;

        /// <summary>
        /// Calls UIElementList.GetUIElementList only on first access and returns the same instance
        /// afterwards, so every call on this translator works with one list.
        /// </summary>
        internal UIElementList ElementList
        {
            get
            {
                if (mElementList == null)
                {
                    mElementList = UIElementList.GetUIElementList();
                }

                return mElementList;
            }
        }

        /// <summary>
        /// Builds a default resolver only when none is held. A null passed to the constructor
        /// therefore also ends up replaced by a default one here.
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

        public OccurrenceTranslator()
        { }

        /// <summary>
        /// Lets a caller supply its own resolver for this translator's lookups.
        /// </summary>
        public OccurrenceTranslator(ReferenceListItemResolver resolver)
        {
            mResolver = resolver;
        }


        /// <summary>
        /// Header date-time values pass through NullDateHelper so that the contract receives
        /// nullable dates. If the notes have not been loaded, they are loaded here, which changes
        /// the source object.
        /// </summary>
        internal Contract.Occurrence ObjectToContract(Occurrence from)
        {
            var to = new Contract.Occurrence
            {
                ID = from.ID,
                Number = from.Number,
                ReportTypeName = from.ReportTypeName,
                RecordedByPersonName = from.RecordedByPersonName,
                RecordedDate = NullDateHelper.DateTimeToNullableDateTime(from.RecordedDateTime),
                ReportedByPersonName = from.ReportedByPersonName,
                ReportedDate = NullDateHelper.DateTimeToNullableDateTime(from.ReportedDateTime),
                IsConfidential = from.IsConfidential,
                IsMOR = from.IsMOR,
                IsMain = from.IsMain,
                IsRejected = from.IsRejected,
                Title = from.Title,
                IncidentId = from.IncidentID,
                IncidentNumber = from.IncidentNumber,
                IncidentTitle = from.IncidentTitle,
                IncidentReportSentDate = NullDateHelper.DateTimeToNullableDateTime(from.IncidentReportSentDateTime),
                IncidentStatusName = from.IncidentStatusName,
                LocationName = from.LocationName
            };

            // Process DataFields
            List<Contract.DataField> dFields = new List<Contract.DataField>();
            foreach (BaseDataField dataField in from.DataFieldList)
            {
                // One business data field can produce several contract fields, so the results are
                // flattened with AddRange, and a null result is skipped.
                List<Contract.DataField> cDataField = DataFieldTranslator.ObjectToContract(dataField, this.ElementList, this.Resolver);
                if (cDataField != null)
                    dFields.AddRange(cDataField);
            }
            to.DataFields = dFields.ToArray();

            // Process Notes (we need to do this in case the Notes have not been fetched)
            if (from.Notes == null)
                from.LoadNotes();
            // LoadNotes is relied on to leave Notes non-null, and each note is then converted on
            // its own.
            to.Notes = from.Notes.Select(fromNote => { return NoteTranslator.ObjectToContract(fromNote); }).ToArray();

            // Process Attachments
            List<Contract.Attachment> attachments = new List<Contract.Attachment>();
            // A null attachment collection yields an empty array, not null, in the contract.
            if (from.Attachments != null)
            {
                foreach (Attachment fromAttachment in from.Attachments)
                {
                    attachments.Add(AttachmentTranslator.ObjectToContract(fromAttachment));
                }
            }
            to.Attachments = attachments.ToArray();

            // Process BrokenRules
            List<Contract.BrokenRule> brokenRules = new List<Contract.BrokenRule>();
            // The rules are read from GetAllBrokenRules only when BrokenRulesCollection exists;
            // otherwise the contract gets an empty array.
            if (from.BrokenRulesCollection != null)
            {
                foreach (Csla.Validation.BrokenRule rule in from.GetAllBrokenRules())
                {
                    brokenRules.Add(BrokenRulesTranslator.ObjectToContract(rule));
                }
            }
            to.BrokenRules = brokenRules.ToArray();

            return to;
        }

        /// <summary>
        /// Writes contract values onto the business object passed by reference and returns the
        /// broken rules found for lookups and fields. Supplied attachments instead raise a service
        /// fault through Global.Throw, and this happens after every other update has already been
        /// applied to the object.
        /// </summary>
        internal IEnumerable<Contract.BrokenRule> UpdateObjectFromContract(ref Occurrence to, Contract.Occurrence from)
        {
            List<Contract.BrokenRule> brokenRules = new List<Contract.BrokenRule>();

            // The resolver returns -1 for a name it does not know.
            int reportTypeID = this.Resolver.GetID(Contract.ManagedListType.OccurrenceReportType, from.ReportTypeName);

            // An unknown report type is recorded as an error, and processing continues with the ID
            // -1.
            if (reportTypeID == -1)
            {
                brokenRules.Add(new Contract.BrokenRule
                {
                    Description = "Occurrence Report Type Not Found",
                    Severity = Contract.BrokenRuleSeverity.Error,
                    PropertyName = from.ReportTypeName
                });
            }

            ReportType reportType = ReportType.GetReportType(reportTypeID);

            // Uses the same recording pattern for a report type that has no associated form.
            if (reportType.ReportFormID == -1)
            {
                brokenRules.Add(new Contract.BrokenRule
                {
                    Description = "No form associated with Occurrence Report Type",
                    Severity = Contract.BrokenRuleSeverity.Error,
                    PropertyName = "ReportTypeName"
                });
            }

            var reportForm = ReportForm.GetReportForm(reportType.ReportFormID);
            // Fills the shared ElementList from the form. This must happen before the data field
            // mapping below, which builds its name dictionary from ElementList.
            reportForm.PopulateUIElementListFromDelimitedString(this.ElementList);

            // Validate Header Data

            to.ValidateDataFields(reportForm.ElementCollection);

            // The form ID is assigned only to new objects, so existing occurrences keep their
            // current form.
            if (to.IsNew)
            {
                to.ReportFormID = reportType.ReportFormID;
            }

            to.Number = from.Number;
            to.IsConfidential = from.IsConfidential;
            to.IsMOR = from.IsMOR;
            to.Title = from.Title;
            to.IsRejected = from.IsRejected;
            to.IsMain = from.IsMain;
            // Stores the resolved ID even when it is -1.
            to.ReportTypeID = reportTypeID;

            // Failures from the person lookup that surface as exceptions become broken rules
            // carrying the exception message, with the person name as PropertyName.
            try
            {
                to.ReportedByPersonID = this.Resolver.GetID(Contract.ManagedListType.Person, from.ReportedByPersonName);
            }
            catch (Exception ex)
            {
                brokenRules.Add(new Contract.BrokenRule
                {
                    Description = ex.Message,
                    Severity = Contract.BrokenRuleSeverity.Error,
                    PropertyName = from.ReportedByPersonName
                });
            }

            // Stores the reported date as a string made by ToSmartDateCompatibleString; a missing
            // date is written as null.
            to.ReportedDate = from.ReportedDate.HasValue ? from.ReportedDate.ToSmartDateCompatibleString() : null;

            // A null or empty location name leaves LocationID untouched.
            if (!string.IsNullOrEmpty(from.LocationName))
            {
                int LocationID = this.Resolver.GetID(Contract.ManagedListType.Location, from.LocationName);
                if (LocationID == -1)
                {
                    brokenRules.Add(new Contract.BrokenRule
                    {
                        Description = string.Format(ErrorStrings.SOccurrenceLocationNotFound, from.LocationName),
                        Severity = Contract.BrokenRuleSeverity.Error,
                        PropertyName = "LocationName"
                    });
                }
                // LocationID is assigned even when the lookup returned -1, alongside the broken
                // rule.
                to.LocationID = LocationID;
            }

            // Update DataFields
            if (from.DataFields != null)
            {
                // Maps each element's FieldName to its ElementName, which is the key used by the
                // business object's data field list. A duplicate FieldName makes Add throw here,
                // outside the per-field try block.
                Dictionary<String, String> from2toElementNameDictionary = new Dictionary<string, string>();

                // populate dictionary
                foreach (UIElement element in this.ElementList)
                {
                    from2toElementNameDictionary.Add(element.FieldName, element.ElementName);
                }

                foreach (Contract.DataField dataField in from.DataFields)
                {
                    // Each field is handled inside its own try block, so one bad field becomes a
                    // broken rule naming it while the other fields still update. For example, a
                    // Name missing from the dictionary throws KeyNotFoundException and is reported
                    // as a problem processing that field.
                    try
                    {
                        // A field without an ElementIdentifier gets one from the dictionary, and
                        // the value is written back into the incoming contract object.
                        if (String.IsNullOrEmpty(dataField.ElementIdentifier))
                        {
                            // we need to provide the ElementName property for the dataField
                            dataField.ElementIdentifier = from2toElementNameDictionary[dataField.Name];
                        }

                        BaseDataField toDataField = to.DataFieldList.GetDataFieldByName(dataField.ElementIdentifier);

                        // Contract fields that match no business data field are skipped without a
                        // broken rule.
                        if (toDataField != null)
                        {
                            DataFieldTranslator.UpdateObjectFromContract(ref toDataField, dataField, this.ElementList, this.Resolver);
                        }
                    }
                    catch (Exception ex)
                    {
                        brokenRules.Add(new Contract.BrokenRule
                        {
                            Description = string.Format("There was a problem processing the {0} field :- {1}", dataField.Name, ex.Message),
                            Severity = Contract.BrokenRuleSeverity.Error,
                            PropertyName = dataField.Name
                        });
                    }
                }
            }

            // Update Notes
            if (from.Notes != null)
            {
                foreach (Contract.Note fromNote in from.Notes)
                {
                    // GetNote returns the existing note with that ID or adds a new one, so an ID
                    // with no match, such as one for a new note, creates a note.
                    OccurrenceNote toNote = GetNote(to, fromNote.ID);
                    NoteTranslator.UpdateObjectFromContract(ref toNote, fromNote);
                }
            }

            // Update Attachments
            if (from.Attachments != null && from.Attachments.Length > 0)
            {
                Global.Throw("You must use the Attachment Management endpoint ('Attachment.ashx') to manage attachments within the Q-Pulse Services environment.", IxteLin.Contracts.Fault.ServiceFaultCode.InvalidParameter); ;
            }

            // The list is empty when every lookup and field update succeeded.
            return brokenRules;
        }

        /// <summary>
        /// Searches the notes in order and counts each position in index, including null entries,
        /// so index stays aligned with the Notes indexer. For example, with notes of ID 5, null and
        /// ID 9, searching for 9 ends with index 2 and returns Notes[2]. With no match, AddNewNote
        /// adds and returns a new note.
        /// </summary>
        private static OccurrenceNote GetNote(OccurrenceBase<Occurrence> busObj, int noteID)
        {
            int index = -1;
            bool found = false;

            foreach (OccurrenceNote fromNote in busObj.Notes)
            {
                index++;
                if (fromNote == null) continue;
                if (fromNote.ID == noteID)
                {
                    found = true;
                    break;
                }
                else
                    continue;
            }

            return found
                ? busObj.Notes[index]
                : busObj.Notes.AddNewNote();
        }

        /// <summary>
        /// Works the same way as GetNote but for attachments, falling back to AddNewAttachment when
        /// no ID matches.
        /// </summary>
        private static Attachment GetAttachment(OccurrenceBase<Occurrence> busObj, int attID)
        {
            int index = -1;
            bool found = false;

            foreach (Attachment fromAttachment in busObj.Attachments)
            {
                index++;
                if (fromAttachment == null) continue;
                if (fromAttachment.ID == attID)
                {
                    found = true;
                    break;
                }
                else
                    continue;
            }

            return found
                ? busObj.Attachments[index]
                : busObj.Attachments.AddNewAttachment();
        }
    }
}
