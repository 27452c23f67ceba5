/*
 * Sorts exceptions into SQLExceptionType values using a SqlException's severity class and error
 * number, and maps those types to friendly message strings. It also pulls the server and database
 * names out of a connection string with a regular expression.
 */
using System;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace OblaVo.Bacchus.Security.Common
{
    public static class SQLExceptionHelper
    {
         public static SQLExceptionType GetSQLExceptionType(System.Exception exception)
         {
             if(exception is SqlException)
             {
                 SqlException ex = exception as SqlException;

                 // Switches on severity class, then error number. For example, class 14 with
                 // number 18456 gives FailedLogin, and class 20 with number 53 gives
                 // FailureToConnect. Classes not listed fall out of the switch and return None.
                 switch(Convert.ToInt32(ex.Class))
                 {
                     case 11: 
                     {
                        // Any class-11 error other than 4060 is reported as CommandTimeout.
                        if(ex.Number == 4060) // DB Not On Server
                            return  SQLExceptionType.FailureToConnect;
                        else
                            return SQLExceptionType.CommandTimeout;
                     }

                     case 14:
                     {
                         if(ex.Number == 18456)
                             return SQLExceptionType.FailedLogin;
                         else
                             return SQLExceptionType.Unknown;
                     }
 
                     case 16:
                     {
                         return SQLExceptionType.CommandExecution;
                     }

                     case 20:
                     {
                         if(ex.Number == 233)
                             return SQLExceptionType.FailedLogin;
                         else if(ex.Number == -2 || ex.Number == 53) // server does not exist
                             return SQLExceptionType.FailureToConnect;
                         else
                             return SQLExceptionType.Unknown;
                     }
 
                 }
             }
                    
            else if(exception is InvalidOperationException)
            {
                 // Any InvalidOperationException is reported this way, whatever its cause.
                 return SQLExceptionType.ConnectionPoolTimeout;
            }

             // Also reached for null, for other exception types, and for SqlException classes with
             // no case.
             return SQLExceptionType.None;
         }


        /// <summary>
        /// The repeated group walks every key=value pair, and the named groups keep the last "data
        /// source" and "initial catalog" values, matched case-insensitively. "Data
        /// Source=srv;Initial Catalog=db;Integrated Security=True" yields "srv" and "db". A key
        /// that is absent gives an empty string.
        /// </summary>
        public static void ParseConnectionString(string connectionString, out string serverName, out string database)
        {

   serverName = "";
   database = "";
   string pattern = @"((data source=(?<ds>[^;]*)|initial catalog=(?<ic>[^;]*)|[^=]+=[^;]*);?)*";

   // The pattern can match an empty string at the start, so Success is true for any non-null
   // input.
   Match matchResult = Regex.Match(connectionString, pattern, RegexOptions.IgnoreCase);
   if (matchResult.Success)
   {
       serverName = matchResult.Result("${ds}");
       database = matchResult.Result("${ic}");
   }
}


        /// <summary>
        /// Returns null for None and for any value without a case.
        /// </summary>
        public static string GetFriendlySQLError(SQLExceptionType exceptionType)
        {
            switch(exceptionType)
            {
                case SQLExceptionType.FailedLogin:
                    return SQLErrors.SSQLFailedLogin;

                case SQLExceptionType.FailureToConnect:
                    return SQLErrors.SSQLFailedToConnect;

                case SQLExceptionType.CommandTimeout:
                    return SQLErrors.SSQLCommandTimeout;

                case SQLExceptionType.CommandExecution:
                    return SQLErrors.SSQLCommandError;

                case SQLExceptionType.Unknown:
                    return SQLErrors.SSQLErrorUnknown;

            }

            return null;
        }

    }
}
