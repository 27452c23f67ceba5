using System;
using System.Data.SqlTypes;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// A user-defined lookup value for customers, handled as a managed list item.
	/// </summary>
	[Serializable]
	public class CustomerUserDefinedField1 : ManagedListItemBase
	{
        #region Business Methods

        private CustomerUserDefinedField1()
            :base(true)
		{ /* require use of factory methods */ }

        private CustomerUserDefinedField1(int ID)
            : base(ID, true)
        {
        }

		#endregion

		#region Factory Methods


        public static CustomerUserDefinedField1 NewCustomerUserDefinedField1()
        {
            return new CustomerUserDefinedField1(Session2.NewID);
        }

        public static CustomerUserDefinedField1 GetCustomerUserDefinedField1(int id)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(CustomerUserDefinedField1))) as CustomerUserDefinedField1;
        }

        /// <summary>
        /// Builds the field from the current row of an open reader without a separate database
        /// call.
        /// </summary>
        public static new CustomerUserDefinedField1 GetCustomerUserDefinedField1(SafeDataReader reader)
        {
            CustomerUserDefinedField1 customerUserDefinedField = new CustomerUserDefinedField1();
            customerUserDefinedField.Fetch(reader, false);
            return customerUserDefinedField;
        }

		#endregion

		#region Data Access
		
		public static FieldCollection GetSelectProperties()
		{
			// The type name picks the fields to select, so renaming this class changes which
			// fields are looked up.
			return ManagedListItemBase.GetSelectProperties(typeof(CustomerUserDefinedField1).Name, true);	
		}


		#endregion	

		#region Overrides

		/// <summary>
		/// Gets the object type used in security to represent
		/// this object.
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
			get
			{
				return SecurableObjectType.CustomerUserDefinedField1;
			}
		}

		/// <summary>
		/// Gets the module to which this object belongs, so that
		/// classes that this object references can properly fetch
		/// themselves using the right connection.
		/// </summary>
		protected override ModuleKey Module
		{
			get{return ModuleKey.Customers;}
		}
		#endregion

	}
}
