/*
 * Holds one escalation setting of a route target: an escalation ID, a threshold, an enabled flag
 * and a display name. The settings collection reads it from a row, or
 * NewRouteTargetEscalationSetting builds it. Threshold and Enabled mark it dirty when they change.
 * Saves use UpdateRouteTargetEscalationSetting with the target ID, escalation ID, threshold and
 * flag, and GetServerObject finds the server copy in the owning target's escalation settings.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTargetEscalationSetting : BacchusBusinessBase2
    {
        #region Fields
        private bool mEnabled;
        private int mThreshold;
        private string mDisplayText = String.Empty;
        #endregion
        #region Constructor
        /// <summary>
        /// Marks the instance as a child; unlike the action setting, it does not call
        /// RegisterToObjects.
        /// </summary>
        private RouteTargetEscalationSetting()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Builds an unsaved setting; Enabled stays false until it is set.
        /// </summary>
        public static RouteTargetEscalationSetting NewRouteTargetEscalationSetting(int id, string displayName, int threshold)
        {
            RouteTargetEscalationSetting escalationSetting = new RouteTargetEscalationSetting();
            escalationSetting.SetID(id);
            escalationSetting.mDisplayText = displayName;
            escalationSetting.mThreshold = threshold;
            return escalationSetting;
        }

        #endregion

        //for localized text
        public string DisplayName
        {
            get { return mDisplayText; }
        }

        public int Threshold
        {
            get { return mThreshold; }
            set
            {
                // Only a real change marks the setting dirty: setting a threshold of 5 twice marks
                // it once.
                if (mThreshold != value)
                {
                    mThreshold = value;
                    MarkDirtyNotify("Threshold", value, "");
                }
            }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                // Same pattern as Threshold: an unchanged value leaves the dirty state alone.
                if (mEnabled != value)
                {
                    mEnabled = value;
                    MarkDirtyNotify("Enabled", value, "");
                }
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {

            // The server parent is the server copy of the owning target (null while the target
            // is new); its settings are fetched without a ParentID, so only the ID is matched.
            RouteTarget target = (RouteTarget)parentServerObject;
            if (target == null)
                return null;

            // FirstOrDefault gives null when the server target has no escalation setting with this
            // ID.
            RouteTargetEscalationSetting found = target.RouteTargetEscalationSettingsCollection
                .Cast<RouteTargetEscalationSetting>().FirstOrDefault(setting => setting.ID == this.ID);

            return found;
        }


        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Builds the same four parameters for every update type; the target ID comes from
        /// ParentID.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList paramArray = new ArrayList()
                                       {
                                           ConnectionFactory.GetParameter("@RouteTargetID", ParentID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@EscalationID", base.ID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@Threshold", this.Threshold, 0, "Sql"),
                                           ConnectionFactory.GetParameter("@Enabled", this.Enabled, null, "Sql")
                                       };
            return (IDataParameter[])paramArray.ToArray(typeof(IDataParameter));
        }

        internal static RouteTargetEscalationSetting GetRouteTargetEscalationSetting(SafeDataReader reader)
        {
            RouteTargetEscalationSetting found = new RouteTargetEscalationSetting();
            found.Fetch(reader);
            return found;
        }

        /// <summary>
        /// The display name is taken as stored, with no label lookup. MarkOld marks the loaded row
        /// as existing.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32("EscalationID"));
            mThreshold = reader.GetInt32("Threshold");
            mEnabled = reader.GetBoolean("Enabled");
            mDisplayText = reader.GetString("EscalationDisplayName");
            MarkOld();
        }

        #region update
        protected override string UpdateSProcName
        {
            get { return "UpdateRouteTargetEscalationSetting"; }
        }
        #endregion
    }
}
