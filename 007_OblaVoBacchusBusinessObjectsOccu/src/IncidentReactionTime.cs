/*
 * Keeps one stored reaction-time setting, made of a number and a duration unit ID, that is loaded
 * through the session with the fixed criteria ID 1. Fetch copies the two columns into the fields
 * and then hands the row to the auditable base. An update sends both fields as parameters. When
 * the saved object is valid, the two values are then also pushed to the application server proxy
 * under the current user's connection ID. ReFetch reloads the whole object by its ID.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// IncidentReactionTime (editable root object).<br/>
	/// This is a generated <see cref="IncidentReactionTime"/> business object
	/// No parents, no children.
	/// </summary>
	[Serializable()]
	public class IncidentReactionTime : BacchusAuditableBase<IncidentReactionTime>
	{
        #region Attributes
        /// <summary>
        /// The values 72 and 1 apply only to an instance that has not been fetched, because Fetch
        /// overwrites both fields.
        /// </summary>
        private int mReactionTime = 72;
        private int mReactionTimeUnitID = 1;
        #endregion
        #region Properties
        [ActionSubType(131072)]
        [Visibility(VisibilityTargets.ReadWriteableMetaDataForBusinessMethodsOnly)]
        public int ReactionTime
        {
            get { return mReactionTime; }
            set
            {
                // Assigning the value the field already holds is ignored, so no change
                // notification is raised.
                if (value != mReactionTime)
                {
                    mReactionTime = value;
                    PropertyHasChanged("ReactionTime");
                }
            }
        }

        [ActionSubType(131072)]
        [Visibility(VisibilityTargets.ReadWriteableMetaDataForBusinessMethodsOnly)]
        public int ReactionTimeUnitID
        {
            get { return mReactionTimeUnitID; }
            set
            {
                if (value != mReactionTimeUnitID)
                {
                    mReactionTimeUnitID = value;
                    PropertyHasChanged("ReactionTimeUnitID");
                }
            }
        }
        #endregion
        public IncidentReactionTime() { }
        #region Extra Methods
        /// <summary>
        /// The criteria always carry ID 1, so every caller gets the same single setting object from
        /// the session.
        /// </summary>
        public static IncidentReactionTime GetIncidentReactionTime()
        {
            DefaultCriteria criteria = new DefaultCriteria(1, typeof(IncidentReactionTime));
            return (IncidentReactionTime)Session.Instance().GetObject(criteria);
        }
        #endregion
        #region Data Access
        protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
        {
            // The columns read here are IncidentReactionTime and
            // IncidentReactionTimeDurationUnitID, while the update sends @IncidentReactionTime and
            // @DurationUnitID. Both fields are set before base.Fetch runs, so the base already
            // sees the loaded values.
            mReactionTime = reader.GetInt32("IncidentReactionTime");
            mReactionTimeUnitID = reader.GetInt32("IncidentReactionTimeDurationUnitID");
            base.Fetch(reader, textBased);
        }

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            // base.DoAfterUpdate runs first. The server proxy is called only when IsValid holds,
            // so an invalid save never sends its values on.
            if (IsValid)
                ApplicationServerClientProxy.DefaultInstance().UpdateIncidentReactionTime(IdentityUtils.GetCurrentUserConnectionID(), mReactionTime, mReactionTimeUnitID);
        }
        protected override void ReFetch()
        {
            Fetch(ID);
        }

        /// <summary>
        /// updateType is not checked here, so insert, modify and delete all receive the same two
        /// parameters.
        /// </summary>
        protected override Collection<System.Data.IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> dataParameters = new Collection<IDataParameter>();
            dataParameters.Add(ConnectionFactory.GetParameter("@IncidentReactionTime", mReactionTime));
            dataParameters.Add(ConnectionFactory.GetParameter("@DurationUnitID", mReactionTimeUnitID));

            return dataParameters;
        }
        #endregion
        #region For Engine

        /// <summary>
        /// The engine reads the owning module through the Module override below.
        /// </summary>
        private const ModuleKey ModuleKeyValue = ModuleKey.RiskManagement;
        protected override ModuleKey Module
        {
            get { return ModuleKeyValue; }
        }

        /// <summary>
        /// Name of this object type when used in security.
        /// </summary>
        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.RMIncidentReactionTime; }
        }

        /// <summary>
        /// The display name comes from the Strings resource, not from the type name.
        /// </summary>
        public override string FriendlyName
        {
            get { return Strings.SMandatoryReactionTimeName; }
        }
        #endregion
	}
}
