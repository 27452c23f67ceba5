/*
 * Loads ROPerson lookups either synchronously or as a Task. By default it neither refreshes nor
 * includes archived people.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public interface IPersonLookupLoader : IReadOnlyCollectionLoader
    {
        IEnumerable<ROPerson> GetPeople( bool refresh = false, bool includeArchived = false );
        Task<IEnumerable<ROPerson>> GetPeopleAsync( bool refresh = false, bool includeArchived = false );
    }
}
