/*
 * Builds the filter that limits which documents a user may view, and only applies it server side.
 * ReplaceConditionViewDynamicRoles combines the caller's fetch condition with a disjunction of
 * access paths using AND. The first paths are the static view rules from CheckStaticViewWithRules.
 * The rest are equality matches, added through AddMatch, on person fields for the user and each
 * active deputor, one per dynamic role the security service reports. Every lookup goes through the
 * SecurityClient singleton with the current session from IdentityUtils.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security;
using OblaVo.Bacchus.Security.Common;

using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public class DocumentSecurityUtils
    {
        /// <summary>
        /// Returns fetchCondition AND (static rules OR role-based person matches). Deputors are
        /// looked up for the session's current user, while userID is the ID matched alongside them.
        /// A null fetchCondition leaves only the access disjunction inside the conjunction.
        /// </summary>
        public static Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            
            // On the client the condition is returned untouched, so a null input stays null and no
            // restriction is added there.
            if ((CodeLocations.OnClient))	//Avoid to exec check when executed CLient Side
                return fetchCondition;

            Conjunction conjunction = new Conjunction();
            if(fetchCondition != null)
            {
                conjunction.Add(fetchCondition);
            }
            Disjunction disjunction = new Disjunction();

            // These deputor IDs receive the same person matches as the user, so documents visible
            // through a deputor's roles pass the filter too.
            int[] activeDeputorIds = SecurityClient.GetInstance().GetActiveDeputorIDs(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.Document_View, IdentityUtils.GetCurrentUserID());
            List<int> deputorList = new List<int>(activeDeputorIds);
            CheckStaticViewWithRules(ref disjunction);

            int[] dynamicRoles = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.Document_View);
            List<int> dynamicRolesList = new List<int>(dynamicRoles);

            // The user is appended after the deputors, so with two deputors the loop runs for
            // three people.
            deputorList.Add(userID);

            // Each person gets one equality match for every role ID below that appears in
            // dynamicRolesList. With three people and two such roles, six matches join the
            // disjunction. Role IDs not listed here add nothing.
            for (int i = 0; i < deputorList.Count; i++)
            {
                if (dynamicRolesList.Contains(15))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.OwnerPersonID");
                }
                if (dynamicRolesList.Contains(16))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.AuthorPersonID");
                }
                if (dynamicRolesList.Contains(23))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.CreatedByPersonID");
                }
                if (dynamicRolesList.Contains(17))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.ChangeRequest.RaisedByPersonID");
                }
                if (dynamicRolesList.Contains(18))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.ChangeRequest.OwnerPersonID");
                }
                if (dynamicRolesList.Contains(19))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.CopyHolder.PersonID");
                }
                if (dynamicRolesList.Contains(31))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.DocumentNote.CreatedByPersonID");
                }
                if (dynamicRolesList.Contains(20))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.DocumentReview.ReviewedByPersonID");
                }
                if (dynamicRolesList.Contains(21))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.ApprovalCycle.ApprovalItem.NotifiedPersonID");
                }
                if (dynamicRolesList.Contains(22))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.ApprovalCycle.InitiatorPersonID");
                }
                if (dynamicRolesList.Contains(61))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.DocumentReview.DocumentReviewAction.ReviewerPersonID");
                }
                if (dynamicRolesList.Contains(62))
                {
                    AddMatch(ref disjunction, deputorList[i], "Document.Revision.NotifiedOnly.PersonID");
                }
            }
            // The disjunction is added as one operand, so the access alternatives are ORed among
            // themselves but ANDed with the original condition.
            conjunction.Add(disjunction);
            return conjunction;

        }
        /// <summary>
        /// Appends field == userID as one more alternative. The ref parameter is never reassigned,
        /// so it is the caller's disjunction object that gets extended.
        /// </summary>
        private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {
            SimpleCondition sc = new SimpleCondition(metadataFieldName, OblaVo.Filters.Conditions.Operator.Equals, userID);
            condition.Add(sc);
        }
        /// <summary>
        /// Each inner list from the security service becomes one conjunction whose criteria must
        /// all hold together. Each such conjunction is one alternative in the caller's disjunction.
        /// </summary>
        private static void CheckStaticViewWithRules(ref Disjunction condition)
        {
            List<List<SecurityClient.ViewCondition>> viewConditions = SecurityClient.GetInstance().GetViewConditions(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.Document_View);

            foreach (List<SecurityClient.ViewCondition> conditionList in viewConditions)
            {
                Conjunction conjunction = new Conjunction();
                foreach (SecurityClient.ViewCondition currCondition in conditionList)
                {
                    if (currCondition.MatchTypeRule)
                    {
                        Conjunction conj = new Conjunction();
                        // An ID of -1 leaves that part of the type rule unconstrained. If both IDs
                        // are -1, an empty conjunction is still added.
                        if (currCondition.MatchTypeConditionID1 != -1)
                        {
                            SimpleCondition sc1 = new SimpleCondition("Document.DocumentTypeID", OblaVo.Filters.Conditions.Operator.FieldEquals, currCondition.MatchTypeConditionID1);
                            conj.Add(sc1);
                        }
                        if (currCondition.MatchTypeConditionID2 != -1)
                        {
                            SimpleCondition sc1 = new SimpleCondition("Document.Revision.StatusID", OblaVo.Filters.Conditions.Operator.Equals, currCondition.MatchTypeConditionID2);
                            conj.Add(sc1);
                        }
                        conjunction.Add(conj);
                    }
                    if (currCondition.MatchUserDeptRule)
                    {
                        // Compares against the current session user's department, not a department
                        // stored on the rule.
                        SimpleCondition sc1 = new SimpleCondition("Document.RelatedDepartment.DepartmentID.ID", OblaVo.Filters.Conditions.Operator.FieldEquals, IdentityUtils.GetCurrentUserDepartmentID());
                        conjunction.Add(sc1);
                    }
                    if (currCondition.MatchRelatedDepartment)
                    {
                        // Uses the department ID carried by the rule itself.
                        SimpleCondition sc1 = new SimpleCondition("Document.RelatedDepartment.DepartmentID.ID", OblaVo.Filters.Conditions.Operator.FieldEquals, currCondition.RelatedDepartmentID);
                        conjunction.Add(sc1);
                    }
                }
                condition.Add(conjunction);
            }
        }
        #region Constructors
        /// <summary>
        /// Every member is static, so an instance carries no state.
        /// </summary>
        public DocumentSecurityUtils()
        { }
        #endregion
    }
}
