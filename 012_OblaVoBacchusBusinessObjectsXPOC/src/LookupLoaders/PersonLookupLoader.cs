/*
 * Loads every person ordered by full name as a read-only ROPerson. The result is kept in a static
 * cache that all instances share. Later calls reuse the cache unless refresh is true, and unless
 * includeArchived is set, each call builds a new list without archived people. The async method
 * does the same work on the calling thread and returns a task that has already completed. The
 * constructor builds a ReflectionDictionary from the assembly of Person for the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.LookupLoaders
{
    public class PersonLookupLoader : IPersonLookupLoader
    {
        /// <summary>
        /// Static, so one load serves every PersonLookupLoader instance until a call passes refresh
        /// = true.
        /// </summary>
        private static IEnumerable<ROPerson> _cache;

        private readonly XPDictionary _dictionary;

        /// <summary>
        /// Collects class metadata from the assembly of Person once per instance, so each session
        /// created here uses that dictionary.
        /// </summary>
        public PersonLookupLoader()
        {
            _dictionary = new ReflectionDictionary();

            _dictionary.CollectClassInfos(typeof(Person).Assembly);
        }

        public Task<IEnumerable<ROPerson>> GetPeopleAsync(bool refresh = false, bool includeArchived = false)
        {
            var tcs = new TaskCompletionSource<IEnumerable<ROPerson>>();

            IEnumerable<ROPerson> result;

            if (_cache != null && refresh == false)
            {
                // With includeArchived the cached sequence itself is returned; otherwise a
                // filtered copy is returned.
                tcs.SetResult(includeArchived ? _cache : (result = _cache.Where(p => p.IsArchived == false).ToList()));
                return tcs.Task;
            }
            _cache = GetPeopleInternal();
            tcs.SetResult(includeArchived ? _cache : (result = _cache.Where(p => p.IsArchived == false).ToList()));
            return tcs.Task;
        }

        public IEnumerable<ROPerson> GetPeople(bool refresh = false, bool includeArchived = false)
        {
            if (_cache != null && refresh == false)
            {
                return includeArchived ? _cache : _cache.Where(p => p.IsArchived == false).ToList();
            }
            _cache = GetPeopleInternal();
            return includeArchived ? _cache : _cache.Where(p => p.IsArchived == false).ToList();
        }

        private IEnumerable<ROPerson> GetPeopleInternal()
        {
            using (XpoClientSession session = XpoClientSession.CreateSession(_dictionary))
            {
                // OrderBy runs as part of the XPO query. A method group cannot become an
                // expression tree, so Select binds to the in-memory Enumerable.Select. ToList
                // materialises the result before the session is disposed.
                return session.Query<Person>().OrderBy(p => p.FullName).Select(ROPerson.GetROPerson).ToList();
            }
        }

        public Type LoaderType
        {
            // Reports the interface type, not the concrete class.
            get { return typeof(IPersonLookupLoader); }
        }
    }
}
