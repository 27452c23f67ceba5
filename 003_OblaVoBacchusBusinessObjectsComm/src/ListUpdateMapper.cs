/*
 * Maps a table name to a list type name. A leading "y" or "z" is stripped, "IncidentTemplate"
 * becomes "IncidentTemplateLookupList", and any other name is returned unchanged.
 */
using System;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Summary description for ListUpdateMapper.
	/// </summary>
	public class ListUpdateMapper
	{
		#region Construction
		public ListUpdateMapper()
		{
		}

        public static string GetListTypeName(string tableName)
        {
            if (tableName.StartsWith("y") || tableName.StartsWith("z"))
            {
                // For example, "zSeverity" becomes "Severity". The prefix test is case-sensitive,
                // so "ZSeverity" is left as it is.
                return tableName.Remove(0,1);
            }
			else if (tableName.Equals("IncidentTemplate"))
			{	// This is not on the server
				return "IncidentTemplateLookupList";
			}
            else
            {
                return tableName;
            }

        }
		#endregion
	}
}
