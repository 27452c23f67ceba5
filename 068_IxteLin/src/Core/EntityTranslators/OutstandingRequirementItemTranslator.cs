/*
 * Appends one OutstandingRequirement per possible attendee to the caller's list, tagging each with
 * the given course ID, the attendee's ID and their relevant date as the target date. It returns
 * the same list instance, so repeated calls accumulate into one list.
 */
using System.Collections.Generic;
using System.Web;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Training;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class OutstandingRequirementItemTranslator
    {

        public static List<OutstandingRequirement> ObjectListToContractList(PossibleAttendeesList list,int courseID,List<OutstandingRequirement> returnList)
        {
            foreach (PossibleAttendee ts in list)
            {
                returnList.Add(new OutstandingRequirement
                {
                    CourseID = courseID,
                    PersonID = ts.ID,
                    TargetDate = ts.RelevantDateTime
                });
            }
            return returnList;
        }
    }
}
