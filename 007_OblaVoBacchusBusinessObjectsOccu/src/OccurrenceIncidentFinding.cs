using System;

using Csla;
using Csla.Validation;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using Garnoro.BusinessObjects.OccurrencesCommon;

using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// An abstract base class representing a finding - a recommendation or non-compliance - that has
    /// been raised for an occurrence.
    /// </summary>
    [Serializable]
    [ChildOf("OccurrenceIncidentStage")]
    public abstract class OccurrenceIncidentFinding : BacchusAuditableBase<OccurrenceIncidentFinding>
    {
        /// <summary>
        /// A user-friendly string that identifies the type of finding (e.g. "KPI", "MHI").
        /// </summary>
        public abstract string Type { get; }

        /// <summary>
        /// A computer-generated ID that uniquely identifies a finding within all findings.
        /// </summary>
        public abstract string FindingNumber { get; }

        /// <summary>
        /// A user-friendly string that identifies the status of a finding (e.g. "Open", "Closed").
        /// </summary>
        public abstract string Status { get; }

        /// <summary>
        /// A text-based description of the finding.
        /// </summary>
        public abstract string Description { get; set; }

        /// <summary>
        /// The type of finding this object represents (e.g. "KPI", "MHI").
        /// </summary>
        public abstract FindingType FindingType { get; }

        /// <summary>
        /// The user-friendly display value of the finding.
        /// </summary>
        /// <remarks>
        /// For example, this might show a Person's surname and first name, or an Organisation's name.
        /// </remarks>
        public abstract string DisplayValue { get; }

        /// <summary>
        /// The user-friendly display value of the person who raised the finding.
        /// </summary>
        public abstract string RaisedBy { get; }

        /// <summary>
        /// The unique ID of the person who raised the finding.
        /// </summary>
        [ReferenceTypeName("Person")]
        public abstract int RaisedByPersonID { get; set; }

        /// <summary>
        /// The date and time that the finding was raised.
        /// </summary>
        public abstract DateTime RaisedDateTime { get; }
		
		/// <summary>
		/// Returns null when the finding is not in a collection; otherwise the stage comes from the
		/// owning findings collection.
		/// </summary>
		public OccurrenceIncidentStage GetParentStage()
        {
            if (Parent != null)
            {
                return ((OccurrenceIncidentFindingsCollection)Parent).GetParentStage();
            }
            return null;
        }

		/// <summary>
		/// Two findings are equal only when both ID and finding type match, since findings of
		/// different types can share an ID.
		/// </summary>
		public override bool Equals(object obj)
        {
            if (obj is OccurrenceIncidentFinding)
            {
                return GetIdValue().Equals(((OccurrenceIncidentFinding)obj).GetIdValue()) && FindingType == ((OccurrenceIncidentFinding)obj).FindingType;
            }
            return false;
        }

        /// <summary>
        /// Built from the same ID and type as Equals, so equal findings give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return (GetIdValue().ToString() + FindingType).GetHashCode();
        }

        /// <summary>
        /// The ID followed straight by the finding type, with no separator.
        /// </summary>
        public override string ToString()
        {
            return GetIdValue().ToString() + FindingType;
        }

        #region Constructor
        protected OccurrenceIncidentFinding()
            : base()
        {

        }
        #endregion

		protected override ModuleKey Module
        {
            get { return ModuleKey.Occurrences; }
        }

        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get { return OblaVo.Bacchus.Security.Common.SecurableObjectType.OccurrenceIncidentFinding; }
        }
    }
}
