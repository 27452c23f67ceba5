/*
 * Stores one person's link to a revision, with an optional time at which that person was notified.
 * Read-only text and a flag are worked out from those stored values by XPO criteria expressions
 * rather than held in fields. Each setter goes through SetPropertyValue so the session records the
 * change. The Revision association name ties this reference to the matching association on the
 * revision side.
 */
#region Using Directives

using System;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

#endregion




namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
#region Class Definition
	public class NotifiedOnly : DocumentBaseObject
	{
		#region VARIABLES

		Person _fPerson, _fCreatedByPerson;
		Revision fRevision;
		string _fComment;
		/// <summary>
		/// Null means the person has not been notified yet, and IsNotified below is derived only
		/// from whether this holds a value.
		/// </summary>
		DateTime? _fNotifiedDateTime;

		#endregion

		#region CONSTRUCTORS
		public NotifiedOnly(DevExpress.Xpo.Session session) : base(session) { }
		#endregion

		#region PROPERTIES
		[Association(@"NotifiedOnlyReferencesRevision")]
		[Persistent(@"RevisionID")]
		[ReportBrowsable(false)]
		public Revision Revision
		{
			get { return fRevision; }
			set { SetPropertyValue("Revision", ref fRevision, value); }
		}

		[Persistent("NotifiedDate")]
		public DateTime? NotifiedDateTime
		{
			get { return _fNotifiedDateTime; }
			set { SetPropertyValue("NotifiedDateTime", ref _fNotifiedDateTime, value); }
		}

		/// <summary>
		/// XPO's criteria evaluator computes this alias, so SmartDate must be a function that
		/// evaluator knows.
		/// </summary>
		[PersistentAlias("SmartDate(NotifiedDateTime)")]
		public string NotifiedDate { get { return (string)EvaluateAlias("NotifiedDate"); } }

		/// <summary>
		/// ExplicitLoading asks XPO to fetch the referenced Person together with this object, so
		/// PersonName and the department alias do not need a separate query.
		/// </summary>
		[Persistent("PersonID"), ExplicitLoading]
		public Person Person
		{
			get { return _fPerson; }
			set { SetPropertyValue("Person", ref _fPerson, value); }
		}

		[ExplicitLoading]
		[Persistent("CreatedByPersonID")]
		public Person CreatedByPerson
		{
			get { return _fCreatedByPerson; }
			set { SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value); }
		}

		/// <summary>
		/// Gives null when no person is assigned instead of failing on the Person.FullName
		/// dereference.
		/// </summary>
		[PersistentAlias("Iif(Person is null, null, Person.FullName)")]
		public string PersonName { get { return (string)EvaluateAlias("PersonName"); } }

		/// <summary>
		/// Takes the first non-blank of the department, customer and supplier descriptions. For
		/// example, a department of "  " and a customer of "Sales" gives "Sales". If all three are
		/// blank, or there is no person, the result is null. Trim makes whitespace-only values
		/// count as blank.
		/// </summary>
		[PersistentAlias("Iif(IsNull(Person), null, Iif(Len(Trim(Person.DepartmentDescription)) > 0, Person.DepartmentDescription, Iif(Len(Trim(Person.CustomerDescription)) > 0, Person.CustomerDescription,Iif(Len(Trim(Person.SupplierDescription)) > 0, Person.SupplierDescription, null))))")]
		public string PersonDepartmentOrganisation { get { return (string)EvaluateAlias("PersonDepartmentOrganisation"); } }

		/// <summary>
		/// True exactly when NotifiedDateTime has a value; the expression yields only true or
		/// false, so the bool cast below never meets null.
		/// </summary>
		[PersistentAlias("Iif(IsNull(NotifiedDateTime), false, true)")]
		public bool IsNotified { get { return (bool)EvaluateAlias("IsNotified"); } }

		#endregion
	}
	#endregion
}
