namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Common;
    using Core;
    using Csla;
    using Utilities;

    /// <summary>
    /// Command to update the Occurrence Incident Exported TimeStamp
    /// </summary>
    [Serializable]
    public class UpdateExportedTimeStampCommand : CommandBase
    {
        // Restricted due to Stored Proc Parameter restriction
        private const int MaxParameterCount = 2000;

        /// <summary>
        /// The timestamp is placed inside a quoted literal converted by the server, and the ID list
        /// is written straight into the IN clause, so each chunk becomes one text statement.
        /// </summary>
        private const string DynamicUpdateTimeStampQuery = @"UPDATE [dbo].[OccurrenceIncident]
                                                             SET [ExportedDate] = convert(DATETIME,'{0}')
                                                             WHERE [ID] IN ({1})";

        /// <summary>
        /// List of IDs to be updated
        /// </summary>
        public IList<int> ExportedIDs { get; set; }

        /// <summary>
        /// TimeStamp the IDs
        /// </summary>
        public string ExportedTimeStamp { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateExportedTimeStampCommand"/> class.
        /// </summary>
        public UpdateExportedTimeStampCommand()
        {
        }

        /// <summary>
        /// Execute the common command
        /// </summary>
        protected override void DataPortal_Execute()
        {
            // With no timestamp nothing is written, whatever IDs were supplied.
            if (string.IsNullOrEmpty(this.ExportedTimeStamp))
            {
                return;
            }

            // Splits the IDs into chunks of at most MaxParameterCount, so 4500 IDs run as three
            // updates of 2000, 2000 and 500.
            var listWithSplitedIDs =
                ListHelper.SplitList(this.ExportedIDs, MaxParameterCount);

            listWithSplitedIDs.ForEach (chunk =>
                {
                    // An empty chunk would produce an empty IN list, so it is skipped.
                    if (chunk.Count == 0)
                    {
                        return;
                    }

                    // Single quotes in the timestamp are doubled so the value stays inside its SQL
                    // string literal.
                    var sqlToUpdateTimeStamp =
                        string.Format(DynamicUpdateTimeStampQuery, this.ExportedTimeStamp.Replace("'", "''"), String.Join<int>(",",chunk));

                    DatabaseHelper.ExecuteScalar(
                        CommandType.Text,
                        sqlToUpdateTimeStamp,
                        BusinessObjects.Common.IdentityUtils.GetCurrentUserConnectionID());
                });  
        }
    }
}
