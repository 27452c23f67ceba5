using System;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Editable, hierarchical item; items nest under a parent through the parent ID path used by
    /// its list.
    /// </summary>
    [Serializable]
    public class OccurrenceIncidentUserDefinedField4 : ManagedListItemBase<OccurrenceIncidentUserDefinedField4>
    {
		#region Factory Methods

		/// <summary>
		/// Private constructor
		/// </summary>
        private OccurrenceIncidentUserDefinedField4() : base(true) { this.SetID(NewID); }

		/// <summary>
		/// Factory method - creates a new object
		/// </summary>
		/// <returns>a new OccurrenceIncidentUserDefinedField4 instance</returns>
		public static OccurrenceIncidentUserDefinedField4 NewOccurrenceIncidentUserDefinedField4()
		{
            return new OccurrenceIncidentUserDefinedField4();
		}

		/// <summary>
		/// Factory method - loads and returns a fully populated OccurrenceIncidentUserDefinedField4 object.
		/// </summary>
		/// <param name="id">
		/// ID of the OccurrenceIncidentUserDefinedField4 object to load.
		/// </param>
		public static OccurrenceIncidentUserDefinedField4 GetOccurrenceIncidentUserDefinedField4(int id)
		{
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentUserDefinedField4))) as OccurrenceIncidentUserDefinedField4;
		}

        /// <summary>
        /// Factory method - uses a SafeDataReader to load and return a fully populated OccurrenceIncidentUserDefinedField4 object.
        /// </summary>
        /// <param name="reader">
        /// A <see cref="SafeDataReader" /> object with the row to be loaded.
        /// </param>
        internal static OccurrenceIncidentUserDefinedField4 GetOccurrenceIncidentUserDefinedField4(SafeDataReader reader)
		{
			// Built through the private constructor, so it gets a fresh ID before Fetch loads the
			// stored one from the row.
			OccurrenceIncidentUserDefinedField4 result = new OccurrenceIncidentUserDefinedField4();
			// False matches the flag PopulateObject callers expect for non-text-based reads.
			result.Fetch(reader, false);
			return result;
		}

        /// <summary>
        /// Gets a field collection representing this object's properties.
        /// </summary>
        /// <returns>the fields for this object</returns>
        public static FieldCollection GetSelectProperties()
        {
            // True requests the hierarchical field set, which includes the parent column the list
            // filters on.
            return OccurrenceIncidentUserDefinedField4.GetSelectProperties(typeof(OccurrenceIncidentUserDefinedField4).Name, true);
        }
		#endregion // Factory Methods

        #region Authorization Rules

        protected override void ApplySecurity()
        {
            // View access is always granted here regardless of user.
            mCanView = true;
        }

        #endregion //Authorization Rules

        #region ManagedListItemBase Implementation

        public override bool IsHierarchical
        {
            get
            {
                // Must agree with the true passed to the base constructor and to
                // GetSelectProperties.
                return true;
            }
        }

        #endregion //ManagedListItemBase Implementation

        #region ManagableObjectBase Implementation

        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.OccurrenceIncidentUserDefinedField;
            }
        }

        protected override ModuleKey Module
        {
            get
            {
                return ModuleKey.Occurrences;
            }
        }

        #endregion //ManagableObjectBase Implementation
    }
}
