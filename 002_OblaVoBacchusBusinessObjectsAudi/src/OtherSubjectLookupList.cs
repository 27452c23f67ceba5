using System;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CommonStructures;


using OblaVo.Bacchus.BusinessObjects.Common;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	#region OtherSubjectLookupList (read only list)

	/// <summary>
	/// OtherSubjectLookupList Contient une liste d'objets métiers ROOtherSubject ne possédant que des informations d'identification comme : ID, OperationalEntitiesDescription, CodeOperationalEntities, DocumentDescription, DocumentNumber, DocumentTypeDescription, ApplicablePlaceDescription, PlannedFor, UserSubject, OtherAuditRecordDate, UserPerformer, FollowUpIsImportant, NumberOfNC, NumberOfDeviations, NumberOfEI, NumberOfOpportunities
	/// Toutes les propriétés sont en lecture seule.
	/// </summary>
	[Serializable()]
	public class OtherSubjectLookupList : BacchusLookupCollectionBase
	{
		#region Constructeur et consructeur statique
		private OtherSubjectLookupList()
		{
		}
		#endregion

		#region Properties
		public ROOtherSubject this[int index]
		{
			get
			{
				// Returns null rather than throwing when the entry is not a ROOtherSubject.
				return List[index] as ROOtherSubject;
			}
		}
		#endregion

		#region Factory Method

		public static OtherSubjectLookupList NewOtherSubjectLookupList()
		{
			OtherSubjectLookupList list = new OtherSubjectLookupList();
			// Every factory subscribes the list to the "OtherSubject" channel, the same name as
			// FetchContext.
			list.RegisterToChannel("OtherSubject");
			return list;
		}

		public static OtherSubjectLookupList GetOtherSubjectLookupList()
		{
			// Without a condition the default criteria is used; the call throws if the session
			// returns another type, because list is used without a null check.
			OtherSubjectLookupList list = Session.Session2.Instance().GetList(new DefaultCriteria(typeof(OtherSubjectLookupList))) as OtherSubjectLookupList;
			list.RegisterToChannel("OtherSubject");
			return list;
		}

		public static OtherSubjectLookupList GetOtherSubjectLookupList(Condition searchCondition)
		{
			// Loads only the subjects matching searchCondition.
			OtherSubjectLookupList list = Session.Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(OtherSubjectLookupList))) as OtherSubjectLookupList;
			list.RegisterToChannel("OtherSubject");
			return list;
		}
		#endregion

		#region Data Access

		/// <summary>
		/// Construit la query Select à partir de la classe SysQuery.
		/// </summary>
		/// <returns>Select que va exécuter Fetch.</returns>
		protected override FieldCollection GetSelectFields()
		{
			return ROOtherSubject.GetSelectProperties();
		}

		/// <summary>
		/// Construit objet ROOtherSubject à partir des données renvoyé par la query Select.
		/// </summary>
		/// <param name="reader">objet qui contient les données à intégrer dans l'objet métier</param>
		/// <param name="textBased">indique si c'est un CSV/TXT file.</param>
		protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			return ROOtherSubject.GetROOtherSubject(reader, textBased);
		}

		protected override string FetchContext
		{
			get
			{
				return "OtherSubject";
			}
		}

		// Sprocs ranement qui seront utilisées selon la vue.
		protected override string FetchSprocName
		{
			get
			{
				return "SelectOtherSubjects";
			}
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Only OtherSubject changes give a read-only entry; any other type gives null.
			if (updatedObject is OtherSubject)
				return ROOtherSubject.NewROOtherSubject(updatedObject as OtherSubject);

			return null;
		}
		#endregion
	}
	#endregion
}
