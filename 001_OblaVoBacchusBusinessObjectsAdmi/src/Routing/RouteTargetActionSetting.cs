/*
 * Holds one action setting of a route target: an action ID, an enabled flag and display text. The
 * settings collection loads it from a row, replacing each braced token in the stored display name
 * with a localized label fetched from the customization server. NewRouteTargetActionSetting builds
 * one directly from given values. Only Enabled has a setter, and each change marks the setting
 * dirty. Saves use UpdateRouteTargetActionSetting with the target ID, action ID and flag, and
 * GetServerObject finds the server copy in the owning target's settings.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTargetActionSetting : BacchusBusinessBase2
    {
        #region Fields
        private bool mEnabled;
        private string mDisplayText = String.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Registers the instance and marks it as a child of its collection.
        /// </summary>
        private RouteTargetActionSetting()
        {
            RegisterToObjects();
            MarkAsChild();
        }

        /// <summary>
        /// Builds an unsaved setting with Enabled false until it is set.
        /// </summary>
        public static RouteTargetActionSetting NewRouteTargetActionSetting(int id, string displayName)
        {
            RouteTargetActionSetting actionSetting = new RouteTargetActionSetting();
            actionSetting.SetID(id);
            actionSetting.mDisplayText = displayName;
            return actionSetting;
        }
        #endregion

        //for localized text
        public string DisplayName
        {
            get { return mDisplayText; }
        }

        /// <summary>
        /// Returns the same text as DisplayName; there is no separate field for the action name.
        /// </summary>
        public string ActionName
        {
            get { return mDisplayText; }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                // Only a real change marks the setting dirty and notifies observers.
                if (mEnabled != value)
                {
                    mEnabled = value;
                    MarkDirtyNotify("Enabled", value, "");
                }
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // The given server parent is the server copy of the owning target (null while the
            // target is new); its settings are fetched without a ParentID, so only the ID is
            // matched.
            RouteTarget target = (RouteTarget)parentServerObject;
            if (target == null)
                return null;

            // FirstOrDefault gives null when the server target has no setting with this ID.
            RouteTargetActionSetting found = target.RouteTargetActionSettingsCollection.Cast<RouteTargetActionSetting>()
                .FirstOrDefault(setting => setting.ID == this.ID);

            return found;
        }

        protected override void ReFetch()
        {
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList paramArray = new ArrayList()
                                       {
                                           ConnectionFactory.GetParameter("@RouteTargetID", ParentID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@ActionID", base.ID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@Enabled", this.Enabled, null, "Sql")
                                       };
            return (IDataParameter[])paramArray.ToArray(typeof(IDataParameter));
        }

        internal static RouteTargetActionSetting GetRouteTargetActionSetting(SafeDataReader reader)
        {
            RouteTargetActionSetting found = new RouteTargetActionSetting();
            found.Fetch(reader);
            return found;
        }

        /// <summary>
        /// The action ID and the flag are read by column name.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32("ActionID"));
            mEnabled = reader.GetBoolean("Enabled");
            // Each {token} in the stored name is replaced, braces included, by the label the
            // customization server returns for that token, using the current user's session and
            // culture. For example, Send {Mail} becomes Send followed by the label for Mail. Each
            // token costs one server call, and text without braces is kept as stored.
            mDisplayText = Regex.Replace(reader.GetString("ActionDisplayName"), @"{(?<token>[^}]*)}",
                                   delegate(Match match)
                                       {
                                           return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer()
                                               .GetLabel(IdentityUtils.GetCurrentUserSessionID(),  match.Result("${token}"),
                                                         IdentityUtils.GetCurrentuserCulture(), false);
                                       });

            MarkOld();
        }

        protected override string UpdateSProcName
        {
            get { return "UpdateRouteTargetActionSetting"; }
        }

        /// <summary>
        /// Takes Enabled from the given database object into this setting through the property
        /// setter, so a differing value marks this setting dirty. The argument must be a
        /// RouteTargetActionSetting.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);
            RouteTargetActionSetting actionSetting = (RouteTargetActionSetting)dbObj;
            this.Enabled = actionSetting.Enabled;
        }

        /// <summary>
        /// Always true, so the copy is never skipped.
        /// </summary>
        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            return true;
        }
    }
}
