using System;
using System.Data;

using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.Messaging.Generation
{
    /// <summary>
    /// A static class for generating the message Goto condition position 
    /// in the message goto condition table.
    /// </summary>
    public class GotoConditionGenerator
    {
        /// <summary>
        /// The private constructor stops instances being created, so the class is only used through
        /// its static method.
        /// </summary>
        private GotoConditionGenerator() { }

        /// <summary>
        /// Given a message goto condition generate a unique identifier for
        /// accessing the goto condition when viewing messages.
        /// </summary>
        /// <param name="connectionInfo">The <see cref="ConnectionInfo"/>.</param>
        /// <param name="triggerResult">The <see cref="IMessageTriggerResult"/>.</param>
        /// <returns>The ID (or position) of the inserted record.</returns>
        public static int GenerateMessageGotoID(ConnectionInfo connectionInfo, IMessageTriggerResult triggerResult)
        {
            OblaVo.Filters.Conditions.Condition c = triggerResult.GotoCondition;
            Type t = triggerResult.GotoListType;
            int retVal = -1;
            // With no goto condition nothing is written to the database and -1 is returned.
            if (c != null)
            {
                IDbConnection conn = ConnectionFactory.GetConnection(connectionInfo.ConnectionString, connectionInfo.DbType);
                // The connection is opened before the try, so if Open throws, Close in the finally
                // is never reached.
                conn.Open();
                try
                {
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "InsertMessageGotoCondition";
                    cmd.Parameters.Add(ConnectionFactory.GetParameter("@Condition", ConditionUtils.SerializeCondition(c), null, connectionInfo.DbType));
                    // GotoListType is dereferenced here, so it must be non-null whenever a
                    // condition is set.
                    cmd.Parameters.Add(ConnectionFactory.GetParameter("@TypeName", TypeNameStorage.Transform(t.FullName), string.Empty, connectionInfo.DbType));
                    cmd.Parameters.Add(ConnectionFactory.GetParameter("@Register", triggerResult.GotoRegister, -1, connectionInfo.DbType));

                    // The stored procedure's scalar result must be an int, since the cast throws
                    // on any other type, including a null result.
                    retVal = (int)cmd.ExecuteScalar();
                }
                finally
                {
                    // Close runs whether or not the insert succeeds, so a failed command does not
                    // leave the connection open.
                    conn.Close();
                }
            }

            return retVal;
        }
    }
}
