/*
 * Projects people into User contracts: ID, Name as FullName, JobTitle, and
 * DepartmentOrganisationName as Department. ToArray evaluates the sequence immediately, and a null
 * list makes Select throw ArgumentNullException.
 */
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.BusinessObjects.People;
using Person = OblaVo.Bacchus.BusinessObjects.People.Person;


namespace IxteLin.Core.EntityTranslators
{
  public class TrainingCourseTranslater
  {
    public static User[] ObjectListToContractList(IEnumerable<Person> list)
    {
      return list.Select<Person, User> ( 
          r => new User
          {
            ID = r.ID, 
            FullName = r.Name,
            JobTitle = r.JobTitle,
            Department = r.DepartmentOrganisationName
          }
        ).ToArray();
    }
  }

}
