 namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	using System;
	using CSLA;
	using CSLA.Data;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.Bacchus.Security.Common;
	using OblaVo.QueryBuilder;
	using OblaVo.CSLAUtils.Session;
	
	#region  Constants Definition
	#endregion // End of  Constants Definition
	
	
	/// <summary>
	/// Editable CustomerUserDefinedField3 value; it only supplies its security type, module and
	/// select fields, and the base class does the rest.
	/// </summary>
	[Serializable()]
	public class CustomerUserDefinedField3 : ManagedListItemBase
	{
		#region Constructors
        /// <summary>
        /// Parameterless constructor
        /// </summary>
        private CustomerUserDefinedField3() : base(true)
		{
			// use factory methods and do not use direct creation.
		}

        /// <summary>
        /// Overloaded constructor to create a new object
        /// </summary>
        private CustomerUserDefinedField3(int ID) : base(ID, true)
		{
			// use factory methods and do not use direct creation.
		}


		#endregion // End of Constructors
	
		#region Properties
		#endregion // End of Properties
	
		#region Secured properties
		#endregion // End of Secured properties

		#region QueryProperties
        #endregion // End of QueryProperties


        #region Exists properties
        #endregion //End of Exists properties
    
		#region Other Properties
    
		#endregion // End of Other Properties
    
		#region Methods and Functions
        #region Secured methods
        #endregion //End of Secured methods

		#region QueryMethods
    
        #endregion
    
		#region Other Methods and Functions
        #endregion  // End of Other Methods and Functions
    
        #endregion  // End of Methods and Functions
    
		#region Factory  Methods
		
		
        /// <summary>
		/// Created a new Customers.CustomerUserDefinedField3
        /// </summary>
        /// <returns>A Customers.CustomerUserDefinedField3 object.</returns>
        public static CustomerUserDefinedField3 NewCustomerUserDefinedField3()
        {
            // A new object gets its ID from the session before it is ever saved.
            return new CustomerUserDefinedField3(Session2.NewID);
        }

        /// <summary>
		/// Returns a Customers.CustomerUserDefinedField3
        /// </summary>
        /// <param name="id">The ID of the CustomerUserDefinedField3 to get.</param>
		/// <returns>A Customers.CustomerUserDefinedField3 object.</returns>
        public static CustomerUserDefinedField3 GetCustomerUserDefinedField3(int id)
        {
            // Loaded by ID through the shared session; null if the session hands back some other
            // type.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(CustomerUserDefinedField3))) as CustomerUserDefinedField3;
        }

        /// <summary>
		/// Returns a Customers.CustomerUserDefinedField3
        /// </summary>
        /// <param name="reader">A SafeDataReader positioned at the correct place.</param>
		/// <returns>A Customers.CustomerUserDefinedField3.</returns>
        internal static CustomerUserDefinedField3 GetCustomerUserDefinedField3(SafeDataReader reader)
        {
            // Builds an object from the current reader row; the reader must already be on that
            // row, and this method does not advance it.
            CustomerUserDefinedField3 result = new CustomerUserDefinedField3();
            result.Fetch(reader, false);
            return result;
        }

		#endregion
		// End of Factory  Methods
		
		#region Utilitary methods
		#endregion
		
        #region Abstract implementation
		#region Properties
        protected override SecurableObjectType ObjectType
        {
			// Security checks for this object use this value.
			get { return SecurableObjectType.CustomerUserDefinedField3; }
        }

        protected override ModuleKey Module
        {
			get { return ModuleKey.Customers; }
        }

		#endregion
		
        #region QueryProperties
        #endregion
        #region QueryMethods
        #endregion
        #region Validation
        #endregion
        #region Utilities
        #endregion

        #endregion //Abstract implementation
	
		#region Exists methods
        #endregion
    
		#region Contraint methods
        #endregion

		#region Reflection
	
        public static FieldCollection GetSelectProperties()
        {
			// Select fields come from the base class, keyed on this type's name.
			return ManagedListItemBase.GetSelectProperties(typeof(CustomerUserDefinedField3).Name, true);
        }

		
        #endregion
		
  	}
}
