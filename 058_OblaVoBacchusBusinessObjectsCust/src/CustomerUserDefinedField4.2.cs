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
	/// Editable value of customer user-defined field 4, secured as CustomerUserDefinedField4 within
	/// the Customers module.
	/// </summary>
	[Serializable()]
	public class CustomerUserDefinedField4 : ManagedListItemBase
	{

		#region Constructors

		//Constructor For new User Defined Fields
		private CustomerUserDefinedField4()
            : base(true)
		{ 
		}

		/// <summary>
		/// Used for new items, which take their ID from Session2.NewID.
		/// </summary>
		private CustomerUserDefinedField4(int ID)
            : base(ID, true)
		{
		}

		#endregion

		#region Factory Methods

		public static CustomerUserDefinedField4 NewCustomerUserDefinedField4()
		{
			return new CustomerUserDefinedField4(Session2.NewID);
		}
		/// <summary>
		/// Return an existing instance of an CustomerUserDefinedField4 item
		/// </summary>
		public static CustomerUserDefinedField4 GetCustomerUserDefinedField4(int id)
		{
			// Cast with "as", so a result of another type comes back as null.
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(CustomerUserDefinedField4))) as CustomerUserDefinedField4;
		}
        /// <summary>
        /// Populate the business object from the supplied data reade. For internal use only. 
        /// </summary>
        /// <param name="reader">Supplied populated Data Reader </param>
        /// <returns>Populated object</returns>
        public static CustomerUserDefinedField4 GetCustomerUserDefinedField4(SafeDataReader reader)
        {
            // The parameterless constructor leaves the ID unset; Fetch fills it from the reader,
            // with textBased fixed to false.
            CustomerUserDefinedField4 retValue = new CustomerUserDefinedField4();
            retValue.Fetch(reader, false);
            return retValue;
        }
        public static FieldCollection GetSelectProperties()
        {
            // The type name keys the select fields, so renaming the class changes which fields are
            // read.
            return ManagedListItemBase.GetSelectProperties(typeof(CustomerUserDefinedField4).Name, true);
        }
		#endregion

		#region Abstract and Virtual Overrides
		protected override SecurableObjectType ObjectType
		{
			get{return SecurableObjectType.CustomerUserDefinedField4;}
		}
        protected override ModuleKey Module
		{
            get { return ModuleKey.Customers; }
		}
		#endregion
	}
}
