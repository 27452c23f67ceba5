/*
 * A lookup list of ROPerson items. Its factory methods fetch through Session2 or, when an
 * IPersonLookupLoader is registered with LookupLocator, through that loader. A static cache,
 * mAllPersons, holds every person, deleted or archived ones included. The static constructor fills
 * it, and it can be reloaded on request. The CloneAndAppend methods build new lists from the cache
 * or from this list, adding one person found in the cache or queried by ID or name among deleted
 * persons. Factory lists are registered to the "Person" channel, and Update applies an edited
 * PersonBase to the matching entry.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using SimpleCondition = OblaVo.Filters.Conditions.SimpleCondition;
using ConditionUtils = OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionUtils;
using Operator = OblaVo.Filters.Conditions.Operator;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
 	[Serializable()]
  public class PersonLookupList : BacchusLookupCollectionBase
  {
    /// <summary>
    /// Resolved lazily by the PersonLookupLoader property; while nothing is registered it stays
    /// null, and lookup is retried on each access.
    /// </summary>
    private static IPersonLookupLoader mPersonLookupLoader;

    /// <summary>
    /// Shared by all instances; callers of CloneAndAppendAllArchivedPersons receive this very
    /// object, not a copy.
    /// </summary>
    private static PersonLookupList mAllPersons;

    /// <summary>
    /// Fills the cache on first use of the type; an exception thrown here reaches callers as a
    /// TypeInitializationException.
    /// </summary>
    static PersonLookupList()
    {
      GetAllPersonsInternal(false);
    }

    #region Properties

    public new ROPerson this[int index]
		{
			get { return (List[index] as ROPerson); }
		}

    public ROPerson ROPersonByID(int ID)
    {
      // Linear scan; returns null when no entry has the ID.
      return (from ROPerson person in List where person.ID == ID select person).FirstOrDefault();

    }

    #endregion Properties

    /// <summary>
    /// Creates a copy of this list and appends the person with the specified ID when it is not already part of it.
    /// </summary>
    public PersonLookupList CloneAndAppendPersonIfArchivedById_Corrected(int personId)
    {
      var clone = NewPersonLookupList();
      clone.BeginUpdate();

      // Stays true only if no entry of this list already has the requested ID; the loop copies
      // every entry either way, in its current order.
      var addArchivedPerson = true;

      foreach (var person in this.OfType<ROPerson>())
      {
        if (person.ID == personId)
        {
          addArchivedPerson = false;
        }
        clone.Add(person);
      }

      if (addArchivedPerson)
      {
        // The cache is searched first; the database query runs only on a miss and matches only
        // persons flagged as deleted. If both fail, the clone is a plain copy.
        var archivedPerson = GetAllPersonsInternal(false).OfType<ROPerson>().FirstOrDefault(p => p.ID == personId);
        if (archivedPerson == null)
        {
          var condition = new Conjunction(
            new SimpleCondition("Person.ID", Operator.Equal, personId),
            new SimpleCondition("Person.IsPersonDeleted", Operator.Equal, true));
          archivedPerson =
            GetPersonLookupList(condition).OfType<ROPerson>().FirstOrDefault();
        }
        if (archivedPerson != null)
        {
          clone.Add(archivedPerson);
        }
      }

      clone.EndUpdate();

      return clone;
    }

    public PersonLookupList CloneAndAppendPersonIfArchivedById(int personId)
		{
      // Built from the shared cache, not from this instance, so this list's own contents do not
      // affect the result; only entries with IsArchived false are kept.
      var namesOfActivePersons = GetAllPersonsInternal(false).OfType<ROPerson>().Where(p=> !p.IsArchived).ToList();
      var personToAppend = GetAllPersonsInternal(false).OfType<ROPerson>().FirstOrDefault(p=>p.ID.Equals(personId));

      if (personToAppend == null)
      {
        var condition = new Conjunction(
          new SimpleCondition("Person.ID", Operator.Equal, personId),
          new SimpleCondition("Person.IsPersonDeleted", Operator.Equal, true));
        personToAppend =
          GetPersonLookupList(condition).OfType<ROPerson>().FirstOrDefault();
      }

      var newList = NewPersonLookupList();
      newList.BeginUpdate();
      namesOfActivePersons.ForEach(newList.Add);
      if (personToAppend != null)
      {
        newList.Add(personToAppend);
      }
      newList.EndUpdate();

      return newList;
		}

    public PersonLookupList CloneAndAppendPersonIfArchivedByName(string name)
    {
      var namesOfActivePersons = GetAllPersonsInternal(false).OfType<ROPerson>().Where(p => !p.IsArchived).ToList();
      // Names are compared ignoring case with the invariant culture, and the first match wins when
      // names repeat.
      var personToAppend = GetAllPersonsInternal(false).OfType<ROPerson>().FirstOrDefault(p=>p.FullName.Equals(name, StringComparison.InvariantCultureIgnoreCase));

      if (personToAppend == null)
      {
        var condition = new Conjunction(
          new SimpleCondition("Person.FullName", Operator.Equal, name),
          new SimpleCondition("Person.IsPersonDeleted", Operator.Equal, true));
        personToAppend =
          GetPersonLookupList(condition).OfType<ROPerson>().FirstOrDefault();
      }

      var newList = NewPersonLookupList();
      newList.BeginUpdate();
      namesOfActivePersons.ForEach(newList.Add);
      if (personToAppend != null)
      {
        newList.Add(personToAppend);
      }
      newList.EndUpdate();

      return newList;
    }

    /// <summary>
    /// With forceReload true the shared cache is discarded and fetched again before being returned.
    /// </summary>
    public PersonLookupList CloneAndAppendAllArchivedPersons(bool forceReload = false)
    {
      return GetAllPersonsInternal(forceReload);
    }

    private static PersonLookupList GetAllPersonsInternal(bool forceReload)
    {
      if (mAllPersons != null && !forceReload) return mAllPersons;
      
      // Cleared before reloading, so if the reload throws, the next call retries instead of
      // reusing the old list.
      mAllPersons = null;
      if (PersonLookupLoader != null)
      {
        // The loader is asked to include archived people so the cache holds everyone.
        mAllPersons = GetPeopleExternal(PersonLookupLoader, true);
      }
      else
      {
        // Matching both flag values selects deleted and non-deleted persons alike, so the cache
        // covers every person.
        var condition = new Disjunction(new SimpleCondition("Person.IsPersonDeleted", Operator.Equal, true),
          new SimpleCondition("Person.IsPersonDeleted", Operator.Equal, false));

        mAllPersons = GetPersonLookupList(condition);
      }
      return mAllPersons;
    }

    /// <summary>
    /// includeArchived defaults to false, so GetPersonLookupList() passes false to the loader while
    /// the cache passes true.
    /// </summary>
    private static PersonLookupList GetPeopleExternal(IPersonLookupLoader externalLoader, bool includeArchived = false)
    {
      var result = NewPersonLookupList();
      result.BeginUpdate();

      var persons = externalLoader.GetPeople(includeArchived: includeArchived); 
      persons.ToList().ForEach(p=> result.Add(p));
      
      result.EndUpdate();
      return result;
    }

    #region Factory Methods

    private PersonLookupList() { /* require use of factory methods */ }

		public static PersonLookupList NewPersonLookupList()
		{
			var list = new PersonLookupList();
			list.RegisterToChannel("Person");
			return list;
		}

		public static PersonLookupList GetPersonLookupList()
		{
		  // When a loader is registered, Session2 is bypassed entirely and the loader's
		  // non-archived request supplies the list.
		  var list = PersonLookupLoader == null ? (PersonLookupList) Session2.Instance().GetList(new DefaultCriteria(typeof (PersonLookupList))) : GetPeopleExternal(PersonLookupLoader);
		  list.RegisterToChannel("Person");
		  return list;
		}

  	public static PersonLookupList GetPersonLookupList(Condition condition)
		{
      // Unlike the parameterless overload, this one always goes through Session2, even when a
      // loader is registered.
      var list = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(PersonLookupList))) as PersonLookupList;
      list.RegisterToChannel("Person");
      return list;
		}

    public static PersonLookupList GetPersonLookupList(int id)
    {
      var list = Session2.Instance().GetList(new DynamicCriteria(new SimpleCondition("Person.ID", Operator.Equal, id), typeof(PersonLookupList))) as PersonLookupList;
      list.RegisterToChannel("Person");
      return list;
    }

    /// <summary>
    /// The paging variants pass results to the callback and do not register anything to the
    /// "Person" channel.
    /// </summary>
    public static IAsyncResult BeginPagePersonLookupList(Condition condition, ListPagedCallback listPaged, AsyncCallback callback, object state)
    {
      return Session2.Instance().BeginPageList(new DynamicCriteria(condition, typeof(PersonLookupList)), listPaged, callback, state);
    }

    public static void EndPagePersonLookupList(IAsyncResult ar)
    {
      Session2.Instance().EndPageList(ar);
    }

    public static void PagePersonLookupList(Condition condition, ListPagedCallback listPaged, object state)
    {
      Session2.Instance().PageList(new DynamicCriteria(condition, typeof(PersonLookupList)), listPaged, state);
    }

    #endregion Factory Methods

    protected override void Update(BacchusBusinessBase updatedObject)
    {
      PersonBase person = updatedObject as PersonBase;

      // An updated person with no entry in this list is ignored; a match is changed in place, not
      // replaced.
      int index = IndexOf(person.ID);
      if (index > -1)
      {
        ROPerson roPerson = ObjectByIndex(index) as ROPerson; 
        roPerson.ApplyValues(person);
      }
    }

    #region Data Access
    protected override FieldCollection GetSelectFields()
		{  
      return ROPerson.GetSelectProperties();
    }

    protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROPerson.GetROPerson(reader, textBased);
		}

    #region FetchProperties

    protected override string FetchContext
		{
			get { return "Person"; }
		}

    protected override string FetchSprocName
		{
			get { return "SelectPersons"; }
    }

    #endregion End FetchProperties

    protected override BacchusReadOnlyCollectionBase2 CreateNewList()
    {
      return new PersonLookupList();
    }

    protected override void ReplaceCondition(ref Condition condition)
    {
      // The condition is handed to ConditionUtils for rewriting; the reference itself is never
      // reassigned here.
      ConditionUtils.ReplacePersonIsEmployeeCondition(condition);
    }

    #endregion Data Access

    #region Overridden properties / methods

    public override bool IsHierarchical
		{
			get { return false; }	
    }

		private ArrayList mDisplayProperties;
    public override ArrayList DisplayableColumns
    {
      get
      {
        // Built once per instance on first access, then reused.
        if (mDisplayProperties == null)
        {
          mDisplayProperties = new ArrayList();
          mDisplayProperties.Add("Name");
          mDisplayProperties.Add("DepartmentOrganisationDescription");
        }
        return mDisplayProperties;
      }
    }

    protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
    {
      // Any other object type yields null.
      if (updatedObject is PersonBase)
        return ROPerson.NewROPerson(updatedObject as PersonBase);
      return null;
    }

    #endregion


    private static IPersonLookupLoader PersonLookupLoader
    {
      // The ?? assignment caches only a non-null loader, so a loader registered later is still
      // picked up.
      get { return mPersonLookupLoader ?? (mPersonLookupLoader = LookupLocator.Instance.Resove<IPersonLookupLoader>()); }
    }
  }

  /// <summary>
  /// Process-wide registry mapping each loader's LoaderType to one loader instance.
  /// </summary>
  public sealed class LookupLocator
  {
    static readonly LookupLocator _instance = new LookupLocator();

    static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, IReadOnlyCollectionLoader> _loaders = new System.Collections.Concurrent.ConcurrentDictionary<Type, IReadOnlyCollectionLoader>();

    private LookupLocator()
    {
    }

    public void Register(IReadOnlyCollectionLoader loader)
    {
      // The first loader registered for a type wins; the update delegate runs only if another
      // thread adds the same type between the check and AddOrUpdate.
      if (!_loaders.ContainsKey(loader.LoaderType))
      {
        _loaders.AddOrUpdate(loader.LoaderType, loader,
          (type, collectionLoader) =>
          {
            return loader;
          });
      }
    }

    public T Resove<T>()
    {
      try
      {
        // A missing type returns default(T), null for reference types; a loader stored under
        // typeof(T) must be castable to T.
        return (T) _loaders[typeof(T)];
      }
      catch (KeyNotFoundException)
      {
        return default(T);
      }
    }

    public static LookupLocator Instance
    {
      get
      {
        return _instance;
      }
    }
  }
}
