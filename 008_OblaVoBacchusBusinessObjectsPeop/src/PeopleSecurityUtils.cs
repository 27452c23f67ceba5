/*
 * Narrows a people fetch condition to the records a viewer may see, only when the code runs on the
 * server. The result ANDs the caller's condition with an OR of equality matches. These matches are
 * built for the given user and the current user's active deputors, on the fields enabled by the
 * role IDs the security client returns.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;


namespace OblaVo.Bacchus.BusinessObjects.People
{
    public class PeopleSecurityUtils
    {
        public static Condition ReplaceViewCondition(
           Condition fetchCondition, int userID)
        {
            if (CodeLocations.OnClient)
            {
                // On the client the condition is returned untouched, so the narrowing is applied
                // only server-side.
                return fetchCondition;
            }
            else
            {
                Conjunction newCondition = new Conjunction();
                // With a null fetch condition, the conjunction holds only the disjunction added
                // below.
                if (fetchCondition != null)
                {
                    newCondition.Add(fetchCondition);
                }

                Disjunction dNewCondition = new Disjunction();

                // Both lookups use the current session and the view-people-details command;
                // deputors are looked up for the current user.
                int[] deputorIds = SecurityClient.GetInstance().GetActiveDeputorIDs(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.People_ViewPeopleDetails, IdentityUtils.GetCurrentUserID());
                int[] roleIds = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(), SecurableCommandID.People_ViewPeopleDetails);

                List<int> rightsList = new List<int>(roleIds);
                
                List<int> userIds = new List<int>(deputorIds);
               
                // The userID argument is added after the deputor IDs.
                userIds.Add(userID);

                // For each user ID, every listed role ID found in the role list adds one match on
                // its field. Example: deputors [3], user 7, roles containing 28 and 29 give
                // CreatedByPersonID=3, ID=3, CreatedByPersonID=7 and ID=7, all joined by OR.
                for (int i = 0; i < userIds.Count; i++)
                {
                    if (rightsList.Contains(35))
                    {
                        AddMatch(ref dNewCondition, userIds[i], "Person.PersonRelatedPerson:aRelatedPersonID.PersonID");
                    }
                    if (rightsList.Contains(28))
                    {
                        AddMatch(ref dNewCondition, userIds[i], "Person.CreatedByPersonID");
                    }
                    if (rightsList.Contains(29))
                    {
                        AddMatch(ref dNewCondition, userIds[i], "Person.ID");
                    }
                    if (rightsList.Contains(34))
                    {
                        AddMatch(ref dNewCondition, userIds[i], "Person.PersonNote.CreatedByPersonID");
                    }
                }

                newCondition.Add(dNewCondition);

                return newCondition;
            }
        }

        private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {
            // Builds one equality condition between the named field and the user ID, and appends
            // it to the disjunction.
            SimpleCondition personalCondition = new SimpleCondition(metadataFieldName, Operator.Equal, userID);
            condition.Add(personalCondition);
        }
    }
}
