using System;
using System.Data;

using Csla;
using Csla.Core;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Determines whether risk assessments are published for a module
    /// </summary>
    [Serializable]
    public sealed class RiskAssessmentPublishedCommand : CommandBase
    {
        /// <summary>
        /// Any settings row for the module counts as published; the number of rows makes no other
        /// difference.
        /// </summary>
        const string Query = @"SELECT Count(*) From OccurrenceIncidentWizardModuleSettings WHERE PublishedModuleID = {0}";

        #region Constructor

        public RiskAssessmentPublishedCommand(PublishedModule module)
        {
            this.Module = module;
        }

        #endregion 

        protected override void DataPortal_Execute()
        {
            // The module's integer value is used to match PublishedModuleID.
            object result = DatabaseHelper.ExecuteScalar(CommandType.Text, String.Format(Query, (int)this.Module), IdentityUtils.GetCurrentUserConnectionID());
            // COUNT always returns one row, so the result is never null here.
            this.RiskAssessmentsPublished = Int32.Parse(result.ToString()) > 0;
        }

        #region Attributes

        /// <summary>
        /// The module to test for
        /// </summary>
        public PublishedModule Module { get; private set; }

        /// <summary>
        /// Whether or not risk assessments are published for the module
        /// </summary>
        public bool RiskAssessmentsPublished { get; private set; }

        #endregion 
    }
}
