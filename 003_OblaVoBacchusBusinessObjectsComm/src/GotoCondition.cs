using System;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;



namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// A read-only object holding a stored goto condition
	/// together with its object type name and register.
	/// </summary>
	[Serializable()]
	public class GotoCondition : BacchusReadOnlyBase
	{
        private GotoCondition()
        {
        }

		/// <summary>
		/// Static Get method to return one by primary key
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static GotoCondition Get(int id)
		{
				
			return (GotoCondition) Session2.Instance().
				GetObject(new DefaultCriteria(id,typeof(GotoCondition)));
									
		}





        private string mTypeName;
        private int mRegisterId;

        /// <summary>
		/// Fetch Method for looking up the GotoCondition from one row in the DataBase
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="textBased"></param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The text-based path reads columns by name. The other path reads them by position:
            // ID, Condition, TypeName, Register.
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
				mCondition=ConditionUtils.DeserializeCondition(reader.GetString("Condition"));
                // The type name is stored in a transformed form and is turned back here.
                mTypeName = TypeNameStorage.UnTransform(reader.GetString("TypeName"));
                mRegisterId = reader.GetInt32("Register");

                return;
            }
            FetchInternal(reader);
        }
        protected override string FetchSProcName
        {
            get
            {
                // The positional reader in FetchInternal must match the column order this
                // procedure returns.
                return "FetchMessageGotoConditionByPK";
            }
        }

        private GotoCondition FetchInternal(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32(0));
			mCondition=ConditionUtils.DeserializeCondition(reader.GetString(1));
            mTypeName = TypeNameStorage.UnTransform(reader.GetString(2));
            mRegisterId = reader.GetInt32(3);

            return this;
        }

        public string ObjectTypeName
        {
            get { return mTypeName; }
        }

        private OblaVo.Filters.Conditions.Condition mCondition;

        public OblaVo.Filters.Conditions.Condition Condition
        {
            get { return mCondition; }
        }
        
        
        public int RegisterID
        {
            get { return mRegisterId; }
        }
    }
}
