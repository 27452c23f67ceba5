/*
 * Base for read-only competency matrix lists that load their rows with SQL text built in code
 * rather than by naming a stored procedure. Subclasses append comma-joined IN filters to a query
 * string with AddWhereClause. They run the query through Fetch and pass one of the Populate
 * methods as the row mapper. Each mapper reads named columns from a SafeDataReader into a new row
 * object. Viewing the list requires the static permission checked in CanViewList.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices
{
    [Serializable()]
    public abstract class MatrixCollectionBase : BacchusReadOnlyCollectionBase2
    {
        #region Factory Methods

        /// <summary>
        /// Formats clause with the args joined by commas and appends it to query. For example, "
        /// WHERE X.ID IN ({0})" with 3 and 7 gives " WHERE X.ID IN (3,7)". Every {0} in clause
        /// receives the same list.
        /// </summary>
        protected string AddWhereClause(string query, string clause, IEnumerable<int> args)
        {
            return query + string.Format(clause, string.Join(",", args));
        }
        /// <summary>
        /// Joins the strings exactly as given, so callers must already wrap each one in single
        /// quotes and double any embedded quote, as the template title filters do.
        /// </summary>
        protected string AddWhereClause(string query, string clause, IEnumerable<string> args)
        {
            return query + string.Format(clause, string.Join(",", args));
        }

        /// <summary>
        /// Opens a connection from CreateConnection and runs query as a text command through the
        /// helper for this Provider. It calls populateFunc once per row, in reader order. The whole
        /// result is read into a list before returning, so the sequence stays usable after the
        /// connection closes. A query with no rows gives an empty list.
        /// </summary>
        protected IEnumerable<T> Fetch<T>(string query, Func<SafeDataReader, T> populateFunc) where T : BaseObj
        {
            List<T> list = new List<T>();

            using (IDbConnection cnn = CreateConnection())
            {
                cnn.Open();

                AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                using (var dr = new SafeDataReader(helper.ExecuteReader(cnn, CommandType.Text, query)))
                
                    try
                    {
                        while (dr.Read())
                        {
                            T roObj = populateFunc(dr);
                            list.Add(roObj);
                        }
                    }
                    finally
                    {
                        // Closes the connection even when the row mapper throws partway through
                        // the rows.
                        cnn.Close();
                    }
            }
            return list;
        }

        /// <summary>
        /// Expects the query to alias the columns ID, PersonName, DepartmentName and JobTitle.
        /// </summary>
        protected PersonCompetencyRequirementMatrices.PersonObj PopulateRoPersonObjs(SafeDataReader reader)
        {
            var personObj = new PersonCompetencyRequirementMatrices.PersonObj()
            {
                ID = reader.GetInt32("ID"),
                Name = reader.GetString("PersonName"),
                DepartmentName = reader.GetString("DepartmentName"),
                JobTitle = reader.GetString("JobTitle"),
            };

            return personObj;
        }

        /// <summary>
        /// Reads one person competency row, taking its status text and status colour as stored
        /// strings.
        /// </summary>
        protected PersonCompetencyRequirementMatrices.PersonCompetencyObj PopulateRoPersonCompetencyObjs(SafeDataReader reader)
        {
            PersonCompetencyRequirementMatrices.PersonCompetencyObj personCompetencyObj = new PersonCompetencyRequirementMatrices.PersonCompetencyObj();

            personCompetencyObj.ID = reader.GetInt32("ID");
            personCompetencyObj.LevelName = reader.GetString("LevelName");
            personCompetencyObj.PersonID = reader.GetInt32("PersonID");
            personCompetencyObj.Title = reader.GetString("Title");
            personCompetencyObj.CompetencyStatus = reader.GetString("CompetencyStatus");
            personCompetencyObj.CompetencyStatusColor = reader.GetString("CompetencyStatusColor");
            // Passes the empty-is-min flag that the new object's SmartDate already carries, so a
            // NULL column becomes an empty date under the same convention.
            personCompetencyObj.CompetencyTargetDate = reader.GetSmartDate("CompetencyTargetDate", personCompetencyObj.CompetencyTargetDate.EmptyIsMin);
            personCompetencyObj.CompetencyActualDate = reader.GetSmartDate("CompetencyActualDate", personCompetencyObj.CompetencyActualDate.EmptyIsMin);

            return personCompetencyObj;
        }

        /// <summary>
        /// Generic so that a subclass of PersonRequirementObj can be filled with the shared
        /// columns; any extra fields of T are left for the caller. Note the renamed columns:
        /// PersonCompetencyID goes to CompetencyID and PlannedDate goes to TargetDate.
        /// </summary>
        protected T PopulateRoPersonRequirementObjs<T>(SafeDataReader reader) where T : PersonCompetencyRequirementMatrices.PersonRequirementObj, new ()
        {
            var roObj = new T();

            roObj.ID = reader.GetInt32("ID");
            roObj.Title = reader.GetString("Title");
            roObj.CompetencyID = reader.GetInt32("PersonCompetencyID");
            roObj.CompletedDate = reader.GetSmartDate("CompletedDate", roObj.CompletedDate.EmptyIsMin);
            roObj.ScheduledDate = reader.GetSmartDate("ScheduledDate", roObj.ScheduledDate.EmptyIsMin);
            roObj.TargetDate = reader.GetSmartDate("PlannedDate", roObj.TargetDate.EmptyIsMin);
            // RenewValue and RenewMeasure are later combined with CompletedDate by
            // MatrixItemBase.RenewByDateTime.
            roObj.IsRenewable = reader.GetBoolean("IsRenewable");
            roObj.RenewValue = reader.GetInt32("RenewValue");
            roObj.RenewMeasure = reader.GetInt32("RenewMeasure");
            roObj.IsActiveRevisionExpired = reader.GetBoolean("IsActiveRevisionExpired");

            return roObj;
        }
        #endregion

        #region XPO Overrides
        /// <summary>
        /// Empty because rows come from the text queries run by Fetch, not from a stored procedure
        /// name.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return ""; }
        }
        #endregion

        /// <summary>
        /// Allows the list only to users holding the person competency requirement view permission.
        /// </summary>
        protected override bool CanViewList()
        {
            return HasStaticPermission(Bacchus.Security.Common.SecurableCommandID.Bacchus_BusinessObjects_People_PersonCompetencyRequirementMatrices_AccessViewPersonCompetencyRequirement);
        }
    }
}
