using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Determines whether the occ / incident wizard module is enabled
    /// </summary>
    [Serializable]
    public sealed class ModuleEnabledCommand : CommandBase
    {
        /// <summary>
        /// {0} is filled with the integer value of the module, so the query matches a row by the
        /// enum's numeric value rather than its name.
        /// </summary>
        private const string Query = @"SELECT ModuleEnabled From OccurrenceIncidentWizardPublishedModule WHERE ID = {0}";

        #region Constructor
        
        public ModuleEnabledCommand(PublishedModule module)
        {
            this.Module = module;
        }

        #endregion 

        protected override void DataPortal_Execute()
        {
            // Runs on the current user's connection, so the answer reflects that user's database.
            var result = DatabaseHelper.ExecuteScalar(CommandType.Text, String.Format(Query, (int)this.Module), IdentityUtils.GetCurrentUserConnectionID());

            // A missing row, a null or an empty value all read as disabled; any other value must
            // parse as a Boolean or Parse throws.
            this.ModuleEnabled = result != null && !string.IsNullOrEmpty(result.ToString()) && Boolean.Parse(result.ToString());
        }

        #region Attributes

        /// <summary>
        /// The module to test for
        /// </summary>
        public PublishedModule Module { get; private set; }

        /// <summary>
        /// Whether or not the module is enabled
        /// </summary>
        public bool ModuleEnabled { get; private set; }

        #endregion 
    }
}
