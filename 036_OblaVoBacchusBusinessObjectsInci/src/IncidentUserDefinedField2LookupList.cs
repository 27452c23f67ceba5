/*
 * A read-only lookup list of ROIncidentUserDefinedField2 items that registers to the
 * "IncidentUserDefinedField2" channel. The factories either create it empty or load it through the
 * session layer with a DefaultCriteria or a DynamicCriteria. The overrides give the base lookup
 * collection what it needs to load and build items: the field list, the row-to-item conversion,
 * the context name and the stored procedure name. NewROFromRootObject turns an editable field 2
 * object into its read-only form.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;



namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentUserDefinedField2LookupList : BacchusLookupCollectionBase
	{
		#region Constructors

		private IncidentUserDefinedField2LookupList()
			: base()
		{
            // Prevent direct creation
            
        }

		#endregion



		public new ROIncidentUserDefinedField2 this[int index]
		{
			get
			{
				return List[index] as ROIncidentUserDefinedField2;
			}
		}


		#region Factory Methods

		public static IncidentUserDefinedField2LookupList NewIncidentUserDefinedField2LookupList()
		{
			IncidentUserDefinedField2LookupList list = new IncidentUserDefinedField2LookupList();
			// Registering to the channel is what lets the list hear about changes to field 2
			// objects.
			list.RegisterToChannel("IncidentUserDefinedField2");

			return list;
		}


		public static IncidentUserDefinedField2LookupList GetIncidentUserDefinedField2LookupList()
		{
			DefaultCriteria crit = new DefaultCriteria(typeof(IncidentUserDefinedField2LookupList));

			// If GetList returns some other type, the 'as' cast gives null and the registration
			// line throws.
			IncidentUserDefinedField2LookupList lst = Session2.Instance().GetList(crit) as IncidentUserDefinedField2LookupList;
			lst.RegisterToChannel("IncidentUserDefinedField2");

            return lst;
		}

		public static IncidentUserDefinedField2LookupList GetIncidentUserDefinedField2LookupList(Condition searchCondition)
		{   
			// The search condition is wrapped in a DynamicCriteria for this type.
			DynamicCriteria crit = new DynamicCriteria(searchCondition,typeof(IncidentUserDefinedField2LookupList));

			IncidentUserDefinedField2LookupList lst = Session2.Instance().GetList(crit) as IncidentUserDefinedField2LookupList;
			lst.RegisterToChannel("IncidentUserDefinedField2");

            return lst;
        }



   

   


		#endregion


		#region Mandatory Stored Procedure Overrides


		protected override QueryBuilder.FieldCollection GetSelectFields()
		{
			// The fields come from the read-only type.
			return ROIncidentUserDefinedField2.GetSelectProperties();
		}


		protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			// textBased is passed through to the read-only type's reader factory unchanged.
			return ROIncidentUserDefinedField2.GetROIncidentUserDefinedField2(reader, textBased);
		}


        protected override string FetchContext
        {
            // Gives the context name "IncidentUserDefinedField2".
            get { return "IncidentUserDefinedField2"; }
        }


		protected override String FetchSprocName
		{
			// Names the stored procedure used to load the list.
			get
			{ return "SelectIncidentUserDefinedField2s"; }
		}




	
		/// <summary>
		/// Creates a new ReadOnly version of the object
		/// </summary>
		/// <param name="updatedObject"></param>
		/// <returns></returns>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
            // Returns null for any object that is not an IncidentUserDefinedField2.
            if (updatedObject is IncidentUserDefinedField2)
                return ROIncidentUserDefinedField2.NewROIncidentUserDefinedField2(updatedObject as IncidentUserDefinedField2);

            return null;
        }

		#endregion 
	}
}
