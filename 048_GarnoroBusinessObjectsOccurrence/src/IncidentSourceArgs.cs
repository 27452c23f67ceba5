using System.Xml.Serialization;
using System.Collections.Generic;
using System;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.CommonInterfaces;
using OblaVo.CommonStructures;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Only SourceModule, SourceId and SourceInfo reach XML; everything marked XmlIgnore is set
    /// again by the caller after deserializing.
    /// </summary>
    [Serializable]
    public sealed class IncidentSourceArgs
    {
        /// <summary>
        /// Initializes a new instance of the IncidentSourceArgs class.
        /// </summary>
        public IncidentSourceArgs()
        {
            // The UI is shown by default and both collections start empty, never null, so callers
            // can add to them directly.
            this.ShowUI = true;
            this.ClassificationsRequired = new Dictionary<int, IList<int>>();
            this.SourceInfo = new SerializableDictionary<string, string>();
        }

        public IncidentSourceArgs(PublishedModule source, int sourceId) : this()
        {
            this.SourceModule = source;
            this.SourceId = sourceId;
        }

        public PublishedModule SourceModule { get; set; }

        /// <summary>
        /// The key of the originating record, looked up as the audit ID when the source title is
        /// resolved.
        /// </summary>
        public int SourceId { get; set; }

        /// <summary>
        /// A serializable dictionary is used so this extra data survives the XML round trip, unlike
        /// a plain Dictionary.
        /// </summary>
        public SerializableDictionary<string, string> SourceInfo { get; set; }

        [XmlIgnore]
        public Dictionary<int, IList<int>> ClassificationsRequired { get; set; }

        [XmlIgnore]
        public string IncidentTypeName { get; set; }

        [XmlIgnore]
        public string IncidentDetails { get; set; }

        [XmlIgnore]
        public string WizardName { get; set; }

        [XmlIgnore]
        public IRiskAssessmentCommon RiskAssessment { get; set; }

        /// <summary>
        ///  Signifies whether or not we've displayed the UI for this wizard
        /// </summary>
        [XmlIgnore]
        public bool ShowUI { get; set; }

        /// <summary>
        /// Defines an associated object
        /// </summary>
        [XmlIgnore]
        public ISecurable SourceObject { get; set; }

        /// <summary>
        /// Event fired when the incident wizard has been closed
        /// </summary>
        [XmlIgnore]
        public EventHandler<IncidentSavedEventArgs> OnSaved { get; set; }
    }

    /// <summary>
    /// The event args in response of an incident being saved
    /// </summary>
    [Serializable]
    public sealed class IncidentSavedEventArgs : EventArgs
    {
        /// <summary>
        /// Saved may be false, so IncidentID is meaningful only when Saved is true.
        /// </summary>
        public IncidentSavedEventArgs(int incidentId, bool saved)
        {
            this.IncidentID = incidentId;
            this.Saved = saved;
        }

        /// <summary>
        /// The occurrence's ID
        /// </summary>
        public int IncidentID { get; private set; }

        /// <summary>
        /// Whether or not the occurrence was saved
        /// </summary>
        public bool Saved { get; private set; }
    }
}
