/*
 * Defines the editable incident stage type. It is a managed list item that adds one
 * StageDisplayOptions value to the columns and parameters it inherits from ManagedListItemBase.
 * New instances get a fresh ID from the private constructor, while stored ones come through the
 * session by ID or from a reader row via Fetch. GetSelectProperties appends the display-options
 * column last, and the positional branch of Fetch depends on that order, so the two must change
 * together.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Description of OccurrenceIncidentStageType.
    /// </summary>
    [Serializable]
    public class OccurrenceIncidentStageType : ManagedListItemBase<OccurrenceIncidentStageType>
	{
        #region Business Methods
        /// <summary>
        /// Holds All until a fetch, a copy or the setter replaces it.
        /// </summary>
        private StageDisplayOptions mDisplayOptions = StageDisplayOptions.All;


        #endregion
        private OccurrenceIncidentStageType()
            : base(true)
        {
			SetID(NewID);
        }

        [Visibility(VisibilityTargets.Core)]
        public StageDisplayOptions StageDisplayOptions
        {
            get { return mDisplayOptions; }
            set
            {
                // Only a real change is stored and announced, so assigning the current value does
                // not mark the object as changed.
                if (value != mDisplayOptions)
                {
                    mDisplayOptions = value;
                    PropertyHasChanged("DisplayOptions");
                }
            }
        }

        #region Factory Methods

        public static OccurrenceIncidentStageType NewOccurrenceIncidentStageType()
        {
            return new OccurrenceIncidentStageType();
        }

        public static OccurrenceIncidentStageType GetOccurrenceIncidentStageType(int id)
        {
            // Returns null if the session hands back an object of another type, because of the as
            // cast.
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentStageType))) as OccurrenceIncidentStageType;
        }

        internal static OccurrenceIncidentStageType GetOccurrenceIncidentStageType(SafeDataReader reader)
        {
            OccurrenceIncidentStageType result = new OccurrenceIncidentStageType();
            // Passing false selects the positional read in Fetch, which matches the column layout
            // built by GetSelectProperties.
            result.Fetch(reader, false);
            return result;
        }

        #endregion

        public static new FieldCollection GetSelectProperties()
        {
            FieldCollection fields = ManagedListItemBase<OccurrenceIncidentStageType>.GetSelectProperties(typeof(OccurrenceIncidentStageType).Name, true);
            // This field is appended after all base fields, so it is always the last column of the
            // select list.
            fields.Add(new Field(typeof(OccurrenceIncidentStageType).Name + ".StageDisplayOptions"));
            return fields;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                mDisplayOptions = (StageDisplayOptions)reader.GetInt32("StageDisplayOptions");
            }
            else
            { 
                // The positional read takes the last select field. For example, if the base list
                // has 6 fields, the total is 7 and ordinal 6 is read.
                mDisplayOptions = (StageDisplayOptions)reader.GetInt32(GetSelectProperties().Count - 1);
            }
            base.Fetch(reader, textBased);
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete needs only the base parameters, while inserts and updates also carry the
            // display options as an integer.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            Collection<IDataParameter> paramCollection = base.GetParametersCollection(updateType);
            paramCollection.Add(ConnectionFactory.GetParameter("StageDisplayOptions", (int)mDisplayOptions));
            return paramCollection;
        }

        protected override void ApplySecurity()
        {
            // Only the view flag is set here, with no check against the current user.
            mCanView = true;
        }

        /// <summary>
        /// Indicates whether this node is hierarchical
        /// </summary>
        public override bool IsHierarchical
        {
            // Always true, so stage types are handled as a tree of items.
            get { return true; }
        }

        protected override void CopyValuesFrom(OccurrenceIncidentStageType dbObj)
        {
            base.CopyValuesFrom(dbObj);
            this.mDisplayOptions = dbObj.StageDisplayOptions;
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Incidents; }
        }

        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.IncidentStageType; }
        }
    }
}
