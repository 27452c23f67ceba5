/*
 * Defines an XPO persistent action item attached to a document revision: a numbered task with a
 * creator, an owner, free-text details and response, and optional target and completion dates.
 * Every writable property stores through SetPropertyValue, so XPO raises a change notification and
 * records the new value for the next commit. The two name properties are read-only aliases that
 * XPO evaluates from the referenced Person rows. The revision and both person references are
 * associations, so each action can also be reached from collections on the other side.
 */
using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class DocumentAction : DocumentBaseObject
    {
        Revision fRevision;
        Person _fCreatedByPerson;
        int _fNumber;
        Person _fOwnerPerson;
        string _fDetails;
        DateTime? _fTargetDateTime;
        string _fResponse;
        DateTime? _fCompletedDateTime;

        /// <summary>
        /// XPO creates instances through this constructor, binding each one to the session that
        /// loads and saves it; the base class receives the same session.
        /// </summary>
        public DocumentAction(Session session) : base(session) { }

        /// <summary>
        /// The value is stored in the RevisionID column, and the association name must match the
        /// one declared on the Revision side for XPO to pair the two ends.
        /// </summary>
        [Persistent("RevisionID"), Association("RevisionDocumentAction")]
        public Revision Revision
        {
            get
            {
                return fRevision;
            }
            set
            {
                SetPropertyValue<Revision>("Revision", ref fRevision, value);
            }
        }

        public int Number
        {
            get
            {
                return this._fNumber;
            }
            set
            {
                SetPropertyValue<int>("Number", ref this._fNumber, value);
            }
        }

        /// <summary>
        /// ExplicitLoading(2) lets XPO fetch the referenced Person with this action, up to two
        /// reference levels deep, instead of loading each reference with its own query.
        /// </summary>
        [ExplicitLoading(2), Association("DocumentActionCreatorReferencesPerson"), Persistent("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get
            {
                return this._fCreatedByPerson;
            }
            set
            {
                SetPropertyValue<Person>("CreatedByPerson", ref this._fCreatedByPerson, value);
            }
        }

        /// <summary>
        /// The Iif yields null when no creator is set rather than failing on the missing reference,
        /// and being an alias it can also be used in criteria and sorting.
        /// </summary>
        [PersistentAlias("Iif(CreatedByPerson is null, null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get
            {
                return (string)(EvaluateAlias("CreatedByPersonName"));
            }
        }

        [ExplicitLoading(2), Association("DocumentActionOwnerReferencesPerson"), Persistent("OwnerPersonID")]
        public Person OwnerPerson
        {
            get
            {
                return this._fOwnerPerson;
            }
            set
            {
                SetPropertyValue<Person>("OwnerPerson", ref this._fOwnerPerson, value);
            }
        }

        [PersistentAlias("Iif(OwnerPerson is null, null, OwnerPerson.FullName)")]
        public string OwnerPersonName
        {
            get
            {
                return (string)(EvaluateAlias("OwnerPersonName"));
            }
        }

        /// <summary>
        /// Size(-1) maps the column to unlimited-length text, so long details are not cut to the
        /// default string size.
        /// </summary>
        [Size(-1)]
        public string Details
        {
            get
            {
                return this._fDetails;
            }
            set
            {
                SetPropertyValue<string>("Details", ref this._fDetails, value);
            }
        }

        /// <summary>
        /// The property and column names differ; the value lives in TargetDate, and null means no
        /// target has been set.
        /// </summary>
        [Persistent("TargetDate")]
        public DateTime? TargetDateTime
        {
            get
            {
                return this._fTargetDateTime;
            }
            set
            {
                SetPropertyValue<DateTime?>("TargetDateTime", ref this._fTargetDateTime, value);
            }
        }

        [Size(-1)]
        public string Response
        {
            get
            {
                return this._fResponse;
            }
            set
            {
                SetPropertyValue<string>("Response", ref this._fResponse, value);
            }
        }

        /// <summary>
        /// Stored in the CompletedDate column; null means the action has no completion date
        /// recorded.
        /// </summary>
        [Persistent("CompletedDate")]
        public DateTime? CompletedDateTime
        {
            get
            {
                return this._fCompletedDateTime;
            }
            set
            {
                SetPropertyValue<DateTime?>("CompletedDateTime", ref this._fCompletedDateTime, value);
            }
        }
    }
}
