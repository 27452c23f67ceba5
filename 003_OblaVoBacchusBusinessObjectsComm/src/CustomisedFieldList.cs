using System;
using System.Collections;
using System.Threading;

using CSLA;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using AdoHelper = GotDotNet.ApplicationBlocks.Data.AdoHelper;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Holds the customised field labels for the current culture.
    /// </summary>
    [Serializable]
	public class CustomisedFieldList
	{
        #region Private fields

        /// <summary>
        /// Null until DataPortal_Fetch has run.
        /// </summary>
        private Hashtable mCustomLabels;

        #endregion

        /// <summary>
        /// Gets the custom labels.
        /// </summary>
        public Hashtable CustomLabels
        {
            get { return mCustomLabels; }
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CustomisedFieldList()
        {
        }

		/// <summary>
        /// Factory method.
		/// </summary>
        /// <returns>Returns a <see cref="CustomisedFieldList"/> object</returns>
        public static CustomisedFieldList GetCustomisedFieldList()
		{
            return Session2.Instance().GetObject(new Criteria()) as CustomisedFieldList;
		}

        /// <summary>
        /// Fetch object based on criteria
        /// </summary>
        /// <param name="criteria">Criteria to use</param>
        protected void DataPortal_Fetch(object criteria)
        {
            CustomizationClient client = CustomizationClient.GetInstance();
            // The current principal's identity must be a BacchusIdentity; any other identity
            // throws InvalidCastException here.
            BacchusIdentity id = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            // Labels are fetched per session and per culture of the calling identity.
            mCustomLabels = client.GetCultureCache(id.SessionID, id.Culture);
        }

        /// <summary>
        /// Included for <see cref="BusinessListBase"/> implementation
        /// </summary>
        /// <param name="args"></param>
        protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
        }

        /// <summary>
        /// Included for <see cref="BusinessListBase"/> implementation
        /// </summary>
        /// <param name="args"></param>
        protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
        {
        }

        /// <summary>
        /// Carries no values; it only names the type the data portal should create.
        /// </summary>
        [Serializable]
        class Criteria: CriteriaBase
        {
            public Criteria()
                : base(typeof(CustomisedFieldList))
            {
            }
        }
	}
}
