using System;
using System.Collections.Generic;
using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// List of occurrences that filters on a fake status field and hides confidential records from
    /// users without the matching permission.
    /// </summary>
    [Serializable]
    [OblaVo.Bacchus.BusinessObjects.Attributes.List("Occurrence", typeof(Occurrence), ModuleKey.Occurrences, false)]
    [OblaVo.ActiveObjects.Subscribe("Occurrence")]
    [OblaVo.ActiveObjects.Register("___ALL_EVENTS___")]
    public class OccurrencesList : BacchusRootListBase<OccurrencesList, Occurrence>
    {

        /// <summary>
        /// Set while scanning the query in ReplaceConditionViewConfidential and read later by
        /// CanReadConfidentialRecord, so the scan must run before records are checked.
        /// </summary>
        private bool QueryContainsConfidentialFields = false;

        public const string StatusFieldPath = "Occurrence.Status";
        /// <summary>
        /// Accumulates across calls and is never cleared, so a list reused for a second fetch still
        /// sees the simple conditions of earlier queries.
        /// </summary>
        List<OblaVo.Filters.Conditions.SimpleCondition> flattenedQuery = new List<Filters.Conditions.SimpleCondition>();
        private OccurrencesList()
        {

            RegisterAndSubscribe();
        }

        /// <summary>
        /// Creats a new OccurrencesList object.
        /// </summary>
        /// <returns>A new OccurrencesList.</returns>
        public static OccurrencesList NewOccurrencesList()
        {
            return new OccurrencesList();
        }

        /// <summary>
        /// Returns an OccurrencesList object based on the given condition.
        /// </summary>
        /// <returns>An OccurrencesList.</returns>
        public static OccurrencesList GetOccurrencesList()
        {
            return GetOccurrencesList(null);
        }

        /// <summary>
        /// Returns an OccurrencesList object based on the given condition.
        /// </summary>
        /// <param name="searchCondition">The search criteria.</param>
        /// <returns>An OccurrencesList.</returns>
        public static OccurrencesList GetOccurrencesList(Filters.Conditions.Condition searchCondition)
        {
            return (OccurrencesList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrencesList)));
        }

        /// <summary>
        /// Returns an OccurrencesList object based on the given condition.
        /// </summary>
        /// <param name="condition">The search criteria.</param>
        /// <param name="listPaged">Callback for the paged data.</param>
        /// <param name="state">State management object.</param>
        public static void PageOccurrencesList(Filters.Conditions.Condition condition, ListPagedCallback listPaged, object state)
        {
            Session.Instance().PageList(new DefaultCriteria(condition, typeof(OccurrencesList)), listPaged, state);
        }

        /// <summary>
        /// Returns an OccurrencesList object based on the given condition.
        /// </summary>
        /// <param name="condition">The search criteria.</param>
        /// <param name="listPaged">Callback for the paged data.</param>
        /// <param name="completed">Callback for async completion.</param>
        /// <param name="state">State management object.</param>
        public static IAsyncResult BeginPageOccurrencesList(Filters.Conditions.Condition condition, ListPagedCallback listPaged, System.AsyncCallback completed, object state)
        {
            return Session.Instance().BeginPageList(new DefaultCriteria(condition, typeof(OccurrencesList)), listPaged, completed, state);
        }

        /// <summary>
        /// Returns an OccurrencesList object based on the given condition.
        /// </summary>
        /// <param name="ar">Completion callback argument.</param>
        public static void EndPageOccurrencesList(IAsyncResult ar)
        {
            Session.Instance().EndPageList(ar);
        }

        /// <summary>
        /// Gets the FieldCollection of all fields in this item.
        /// </summary>
        /// <returns>A FieldCollection.</returns>
        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return Occurrence.GetSelectProperties();
        }

        /// <summary>
        /// Populate a new OccurrencesList object with the data from the given reader.
        /// </summary>
        /// <param name="reader">A SafeDataReader that contains the new OccurrencesList data.</param>
        protected override Occurrence PopulateObject(SafeDataReader reader)
        {
            return Occurrence.GetOccurrence(reader);
        }

        /// <summary>
        /// Creats a new OccurrencesList object.
        /// </summary>
        /// <returns>A new OccurrencesList.</returns>
        protected override OccurrencesList GetNewList()
        {
            return OccurrencesList.NewOccurrencesList();
        }

        protected override string GetFetchContext()
        {
            return "Occurrence";
        }

        protected override void ReplaceCondition(OblaVo.Filters.Conditions.Condition condition)
        {
            // Status is not a stored column, so it has to be rewritten into real fields before the
            // SQL is built.
            ReplaceStatusCondition(condition);
        }

        /// <summary>
        /// Bacchus requires that a "Status" filter condition allows the user to 
        /// filter on Accepted, Rejected or New. Because this is not a real property of the 
        /// Occurrence_Status view, we are forced to fake it in memory. This method
        /// scans the condition and replaces with a more SQL friendly condition.
        /// </summary>
        /// <param name="condition"></param>
        private void ReplaceStatusCondition(OblaVo.Filters.Conditions.Condition condition)
        {
            if (condition == null)
                return;
            if (!(condition is OblaVo.Filters.Conditions.CompoundCondition))
                return;

            OblaVo.Filters.Conditions.CompoundCondition cc = (OblaVo.Filters.Conditions.CompoundCondition)condition;

            // Index kept in step with the foreach so the matched condition can be removed by
            // position.
            int i = -1;
            foreach (OblaVo.Filters.Conditions.Condition con in cc.Conditions)
            {
                i++;
                if (con is OblaVo.Filters.Conditions.SimpleCondition)
                {
                    OblaVo.Filters.Conditions.SimpleCondition simpleCondition = (OblaVo.Filters.Conditions.SimpleCondition)con;
                    // Each status condition found is replaced, one per pass, by rescanning the
                    // compound after each replacement.
                    if (simpleCondition.FieldName != OccurrencesList.StatusFieldPath)
                        continue;

                    //This condition must go!!
                    cc.Conditions.RemoveAt(i);

                    OblaVo.Filters.Conditions.Condition newCondition = null;
                    // Values[0] must be a boxed int; any other type throws on the cast, and an
                    // empty Values throws on the index.
                    switch ((int)simpleCondition.Values[0])
                    {
                        // New means no incident yet and not rejected; the negated form is the De
                        // Morgan inverse, incident set or rejected.
                        case (int)OccurrenceStatus.New:
                            {
                                if (simpleCondition.Code == OblaVo.Filters.Conditions.Operator.Is)
                                {
                                    newCondition = new OblaVo.Filters.Conditions.Conjunction
                                        (
                                            new OblaVo.Filters.Conditions.SimpleCondition("Occurrence.IncidentID", OblaVo.Filters.Conditions.Operator.IsNull),
                                            new OblaVo.Filters.Conditions.SimpleCondition("Occurrence.IsRejected", OblaVo.Filters.Conditions.Operator.IsNotChecked)
                                        );
                                }
                                else
                                {
                                    newCondition = new OblaVo.Filters.Conditions.Disjunction
                                        (
                                            new OblaVo.Filters.Conditions.SimpleCondition("Occurrence.IncidentID", OblaVo.Filters.Conditions.Operator.IsNotNull),
                                            new OblaVo.Filters.Conditions.SimpleCondition("Occurrence.IsRejected", OblaVo.Filters.Conditions.Operator.IsChecked)
                                        );
                                }

                                break;
                            }
                        // Accepted is taken as having an incident: Is gives IncidentID not null,
                        // any other operator gives IncidentID null.
                        case (int)OccurrenceStatus.Accepted:
                            {
                                newCondition = new OblaVo.Filters.Conditions.SimpleCondition
                                        ("Occurrence.IncidentID");
                                ((newCondition as OblaVo.Filters.Conditions.SimpleCondition)).Code = simpleCondition.Code == OblaVo.Filters.Conditions.Operator.Is ? OblaVo.Filters.Conditions.Operator.IsNotNull : OblaVo.Filters.Conditions.Operator.IsNull;

                                break;
                            }
                        // Rejected maps onto the IsRejected flag, checked for Is and not checked
                        // otherwise.
                        case (int)OccurrenceStatus.Rejected:
                            {
                                newCondition = new OblaVo.Filters.Conditions.SimpleCondition
                                        ("Occurrence.IsRejected");
                                ((newCondition as OblaVo.Filters.Conditions.SimpleCondition)).Code = simpleCondition.Code == OblaVo.Filters.Conditions.Operator.Is ? OblaVo.Filters.Conditions.Operator.IsChecked : OblaVo.Filters.Conditions.Operator.IsNotChecked;

                                break;
                            }
                    }

                    // A value other than 0, 1 or 2 leaves newCondition null, and that null is
                    // still added to the compound.
                    cc.Conditions.Add(newCondition);

                    // Rescan and return, because the collection was changed and the enumeration
                    // cannot go on.
                    ReplaceStatusCondition(cc);
                    return;
                }
                else if (con is OblaVo.Filters.Conditions.CompoundCondition)
                {
                    // Nested compounds are searched recursively, but a match in a child does not
                    // stop the scan of this level.
                    ReplaceStatusCondition(con);
                }
            }
        }

        protected override bool CanViewList()
        {
            return HasStaticPermission(SecurableCommandID.SECMDOccurrenceViewList);
        }

        /// <summary>
        /// Result is the caller's condition ANDed with an OR of creator or reporter matches for the
        /// user and the active deputors.
        /// </summary>
        protected override OblaVo.Filters.Conditions.Condition ReplaceViewCondition(OblaVo.Filters.Conditions.Condition fetchCondition, int userID)
        {
            Filters.Conditions.Conjunction restrictionCondition = new Filters.Conditions.Conjunction();
            if (fetchCondition != null)
                restrictionCondition.Add(fetchCondition);

            Filters.Conditions.Disjunction newCondition2 = new Filters.Conditions.Disjunction();

            int[] subordinateIDs = OblaVo.Bacchus.ServiceClient.SecurityClient.GetInstance().GetActiveDeputorIDs(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.SECMDOccurrenceViewList, IdentityUtils.GetCurrentUserID());

            List<int> userIDList = new List<int>(subordinateIDs);

            int[] allDynamicTeams = OblaVo.Bacchus.ServiceClient.SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.SECMDOccurrenceListCreateBy);

            List<int> allDynamicTeamsList = new List<int>(allDynamicTeams);

            // The current user is added last, so the user's own records are matched along with
            // those of the deputors.
            userIDList.Add(userID);
            for (int i = 0; i < userIDList.Count; i++)
            {
                // The recorded-by or reported-by match is added only when the matching dynamic
                // role is granted. With neither role the disjunction stays empty.
                if (allDynamicTeamsList.Contains(47))
                    AddMatch(ref newCondition2, userIDList[i], "Occurrence.RecordedByPersonID");
                if (allDynamicTeamsList.Contains(48))
                    AddMatch(ref newCondition2, userIDList[i], "Occurrence.ReportedByPersonID");
            }

            restrictionCondition.Add(newCondition2);

            return restrictionCondition;
        }

        private static void AddMatch(ref Filters.Conditions.Disjunction condition, int userID, string metadataFieldName)
        {
            Filters.Conditions.SimpleCondition match = new OblaVo.Filters.Conditions.SimpleCondition
                        (metadataFieldName, OblaVo.Filters.Conditions.Operator.Is, userID);
            condition.Add(match);
        }


        protected override bool CanViewAllConfidentialRecords()
        {
            return HasStaticPermission(SecurableCommandID.SECMDOccurrenceListViewAllConfidential);
        }

        private void FlattenQuery(Filters.Conditions.Condition con)
        {
            if (con is Filters.Conditions.CompoundCondition)
            {
                foreach (Filters.Conditions.Condition c in (con as Filters.Conditions.CompoundCondition).Conditions)
                {
                    this.FlattenQuery(c);
                }
            }
            else if (con is Filters.Conditions.SimpleCondition)
                flattenedQuery.Add(con as Filters.Conditions.SimpleCondition);
        }

        /// <summary>
        /// Confidential records are excluded only when the query filters on a confidential field or
        /// a person field, and the user has no view-all right.
        /// </summary>
        protected override OblaVo.Filters.Conditions.Condition ReplaceConditionViewConfidential(OblaVo.Filters.Conditions.Condition condition)
        {
            //1 first check the whole query for a confidential field
            //2 if it has one, then check the user for confidential rights
            //3 if he has rights then return the condition untouched
            //4 if he doesnt have rights then exclude confidential occurrences from the condition

            string[] confidentialFields = ServiceClient.MetadataClient.GetInstance().GetConfidentialFields(IdentityUtils.GetCurrentUserConnectionID());
            // Builds the flat list of simple conditions that both scans below rely on.
            FlattenQuery(condition);
            foreach (Filters.Conditions.SimpleCondition scon in flattenedQuery)
            {
                // Person fields count as confidential here, so records cannot be found by
                // searching on a reporter's or recorder's name.
                if (scon.FieldName == "Occurrence.ReportedByPersonID" ||
                    scon.FieldName == "Occurrence.RecordedByPersonID")
                {
                    //people name cannot be searched on when user doenst have rights on confidential records
                    //this is a fix to a bug where user could find confidential records by entering a name
                    QueryContainsConfidentialFields = true;
                }
            }
            foreach (string s in confidentialFields)
            {
                foreach (Filters.Conditions.SimpleCondition c in flattenedQuery)
                {
                    // Substring match, so any field path that contains a confidential field name
                    // is flagged.
                    if (c.FieldName.Contains(s))
                    {
                        QueryContainsConfidentialFields = true;
                    }
                }

            }
            if (!QueryContainsConfidentialFields)
                return condition;

            // A dynamic role or a view condition for the view-all command is enough to return the
            // condition unchanged.
            bool userHasPrivelage = (ServiceClient.SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.SECMDOccurrenceListViewAllConfidential).Length > 0 ||
                                     ServiceClient.SecurityClient.GetInstance().GetViewConditions(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.SECMDOccurrenceListViewAllConfidential).Count > 0);
            if (userHasPrivelage)
                return condition;

            /*  if the user has confidential fields in the query and he doesnt have privelages to view confidential occurrences,
             *  then he should not be able to see confidential occurrences, so we add the filter:
             *  Occurrence.IsConfidential = false;
             */
            Filters.Conditions.Conjunction conjuction = new Filters.Conditions.Conjunction();

            Filters.Conditions.SimpleCondition allOccurrences = new Filters.Conditions.SimpleCondition
                                ("Occurrence.IsConfidential", OblaVo.Filters.Conditions.Operator.IsNotChecked);

            // The original condition is kept and ANDed with IsConfidential not checked.
            conjuction.Add(condition);
            conjuction.Add(allOccurrences);

            return conjuction;
        }

        /// <summary>
        /// Per-record check applied after fetch. It uses QueryContainsConfidentialFields, set
        /// earlier by the condition rewrite.
        /// </summary>
        protected override bool CanReadConfidentialRecord(object newObj)
        {
            Occurrence occurrence = newObj as Occurrence;

            // Evaluated before the null check below, so a non-Occurrence argument throws here
            // rather than being rejected.
            bool userHasViewAll = HasStaticPermission(SecurableCommandID.SECMDOccurrenceListViewAllConfidential)
            || occurrence.HasSecurableCommand(SecurableCommandID.SECMDOccurrenceListViewAllConfidential);

            if (occurrence != null && !occurrence.IsConfidential)
                return true;

            // A confidential record is shown with the view-all right, when the query touched no
            // confidential field, or when the current user reported or recorded it.
            return (userHasViewAll || !QueryContainsConfidentialFields
                    || occurrence.ReportedByPersonID == BusinessObjects.Common.IdentityUtils.GetCurrentUserID()
                    || occurrence.RecordedByPersonID == BusinessObjects.Common.IdentityUtils.GetCurrentUserID());
        }


    }
}
