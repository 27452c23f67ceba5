using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using System.Data.SqlClient;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Editable value of customer user-defined field 5, secured as CustomerUserDefinedField5 within
	/// the Customers module.
	/// </summary>
	[Serializable()]
	public class CustomerUserDefinedField5 : ManagedListItemBase
	{

		#region Constructors

		//Constructor For new User Defined Fields
		private CustomerUserDefinedField5()
            : base(true)
		{ 
		}

		/// <summary>
		/// Used for new items, which take their ID from Session2.NewID.
		/// </summary>
		private CustomerUserDefinedField5(int ID)
            : base(ID, true)
		{
		}

		#endregion

		#region Factory Methods

		public static CustomerUserDefinedField5 NewCustomerUserDefinedField5()
		{
			return new CustomerUserDefinedField5(Session2.NewID);
		}
		/// <summary>
		/// Return an existing instance of an CustomerUserDefinedField5 item
		/// </summary>
		public static CustomerUserDefinedField5 GetCustomerUserDefinedField5(int id)
		{
			// Cast with "as", so a result of another type comes back as null.
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(CustomerUserDefinedField5))) as CustomerUserDefinedField5;
		}
        /// <summary>
        /// Populate the business object from the supplied data reade. For internal use only. 
        /// </summary>
        /// <param name="reader">Supplied populated Data Reader </param>
        /// <returns>Populated object</returns>
        public static CustomerUserDefinedField5 GetCustomerUserDefinedField5(SafeDataReader reader)
        {
            // The parameterless constructor leaves the ID unset; Fetch fills it from the reader,
            // with textBased fixed to false.
            CustomerUserDefinedField5 retValue = new CustomerUserDefinedField5();
            retValue.Fetch(reader, false);
            return retValue;
        }
        public static FieldCollection GetSelectProperties()
        {
            // The type name keys the select fields, so renaming the class changes which fields are
            // read.
            return ManagedListItemBase.GetSelectProperties(typeof(CustomerUserDefinedField5).Name, true);
        }
		#endregion

		#region Abstract and Virtual Overrides
		protected override SecurableObjectType ObjectType
		{
			get{return SecurableObjectType.CustomerUserDefinedField5;}
		}
        protected override ModuleKey Module
		{
            get { return ModuleKey.Customers; }
		}
		#endregion
	}
}
