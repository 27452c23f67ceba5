/*
 * Read-only reference item for incident stage types that adds StageDisplayOptions to the inherited
 * values. GetSelectProperties appends the display options column after the inherited fields. Fetch
 * relies on that position when reading by ordinal. ApplyValues copies the options from either an
 * editable or a read-only stage type before applying the base values.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    using OblaVo.Filters.Conditions;

    using OblaVo.Bacchus.BusinessObjects.Core;

    using OblaVo.QueryBuilder;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using IReferenceItem = OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem;


    #endregion

    /// <summary />
    [Serializable]
    public class ROOccurrenceIncidentStageType : ReferenceItem<ROOccurrenceIncidentStageType>
    {
        /// <summary />
        public StageDisplayOptions DisplayOptions
        {
            get { return mDisplayOptions; }
        }

        /// <summary>
        /// Set only by Fetch and ApplyValues; the copy constructors do not assign it themselves.
        /// </summary>
        private StageDisplayOptions mDisplayOptions;
        #region Factory Methods

        /// <summary>
        /// The true flag given to the base matches the true passed to GetSelectProperties.
        /// </summary>
        private ROOccurrenceIncidentStageType() : base(true) { }
        private ROOccurrenceIncidentStageType(ROOccurrenceIncidentStageType fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentStageType(OccurrenceIncidentStageType fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            // Add all reference item values first
            var fields = GetSelectProperties("OccurrenceIncidentStageType", true);
            // Add in this object's properties
            fields.Add(new Field(
                string.Format("{0}.StageDisplayOptions", typeof(OccurrenceIncidentStageType).Name)));
            // Example: if the inherited call yields 5 fields, the options field becomes the sixth
            // at ordinal 5, which is exactly where Fetch reads it. Nothing may be appended after
            // it.
            return fields;
        }

        internal static ROOccurrenceIncidentStageType GetROOccurrenceIncidentStageType(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentStageType roOccurrenceIncidentStageType = new ROOccurrenceIncidentStageType();
            roOccurrenceIncidentStageType.Fetch(reader, textBased);
            return roOccurrenceIncidentStageType;
        }

        internal static ROOccurrenceIncidentStageType NewROOccurrenceIncidentStageType(ROOccurrenceIncidentStageType fromItem)
        {
            return new ROOccurrenceIncidentStageType(fromItem);
        }

        internal static ROOccurrenceIncidentStageType NewROOccurrenceIncidentStageType(OccurrenceIncidentStageType fromItem)
        {
            return new ROOccurrenceIncidentStageType(fromItem);
        }

        #endregion // Factory Methods

        #region DataPortal Hooks

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The base reads the inherited reference columns first; this override adds only the
            // display options.
            base.Fetch(reader, textBased);

            // Text-based readers find the column by name. Otherwise the ordinal is Count minus
            // one, and GetSelectProperties is rebuilt on each row to find it.
            if (textBased)
                this.mDisplayOptions = (StageDisplayOptions)reader.GetInt32("StageDisplayOptions");
            else // reader based
                this.mDisplayOptions = (StageDisplayOptions)reader.GetInt32(GetSelectProperties().Count - 1);
        }
        #endregion

        /// <summary>
        /// The item must be an editable OccurrenceIncidentStageType or an
        /// ROOccurrenceIncidentStageType. Any other type throws InvalidCastException at the cast,
        /// and a null item throws NullReferenceException.
        /// </summary>
        public override void ApplyValues(IReferenceItem item)
        {
            OccurrenceIncidentStageType poc = item as OccurrenceIncidentStageType;
            if (poc != null)
            {
                this.mDisplayOptions = poc.StageDisplayOptions;
            }
            else
            {
                this.mDisplayOptions = ((ROOccurrenceIncidentStageType)item).mDisplayOptions;
            }
            // Base values are applied after the display options are copied.
            base.ApplyValues(item);
        }
    }
}
