#if !SILVERLIGHT
using System;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;



namespace OblaVo.Bacchus.BusinessObjects.Administration.Calendar
{
	
	
	[Serializable()]
	public class PeriodItem : BacchusBusinessBase2
	{

	#region Variables
	
		private int mPeriod = 1;
		private SmartDate mStartDateTime = new SmartDate(true);
		private SmartDate mEndDateTime = new SmartDate(true);
        #endregion Variables

	#region Constructors
	  
		private PeriodItem()
		{ 
            MarkAsChild();
		}


        protected override void ReFetch()
        {
            base.Fetch(ID);
        }

	#endregion Constructors

	#region Properties

        public int Period
        {
            get
            {
                return mPeriod;
            }
            internal set
            { 
                if (mPeriod  == value) {return;}
                mPeriod = value;
                MarkDirtyNotify("Period", mPeriod);
            }
        }

	
		public int Length
		{
			get 
            { 
                return (EndDateTime.Date.AddDays(1) - StartDateTime.Date).Days;  
            }
		}

		
		public SmartDate StartDateTime
		{
		    get 
            {
                return mStartDateTime;
            }
            internal set
            { 
                if (mStartDateTime  == value) {return;}
                mStartDateTime = value;
                MarkDirtyNotify("StartDateTime", mStartDateTime);
            }
		}
	
		
		public SmartDate EndDateTime
		{
		    get 
            {
                return mEndDateTime;
            }
            internal set
            { 
                if (mEndDateTime  == value) {return;}
                mEndDateTime = value;
                MarkDirtyNotify("EndDateTime", mEndDateTime);
            }
		}

        
        #endregion Properties

    #region Factory Methods

		public static PeriodItem NewPeriodItem(int period, SmartDate startDateTime, SmartDate endDateTime)
		{
			PeriodItem item = new PeriodItem();
	        
			item.StartDateTime = startDateTime;
			
			item.EndDateTime = endDateTime;
            item.Period = period;

			return item;
		}

		public static PeriodItem GetPeriodItem(SafeDataReader reader)
		{
			PeriodItem item = new PeriodItem();
		    item.Fetch(reader);
			return item;
		}

		
		private void Fetch(SafeDataReader reader)
        {
			SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("PeriodYearID"));
			
			mPeriod = reader.GetInt32("Period");
			
			mStartDateTime = reader.GetSmartDate("StartDate");
			
			mEndDateTime = reader.GetSmartDate("EndDate");

            AfterFetch();
		}

        #endregion Factory Methods

    #region DataPortal

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            return ((PeriodYear)parentServerObject).Periods.ItemByID(ID);
        }

        protected override IDataParameter[] GetParametersCollection(bool updating)
        {
            System.Collections.ArrayList paramCol = new System.Collections.ArrayList();
            if (updating)
            {
                paramCol.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            if (!updating)
            {
                paramCol.Add(ConnectionFactory.GetParameter("@PeriodYearID", this.ParentID, -1, "Sql"));
                paramCol.Add(ConnectionFactory.GetParameter("@Period", this.mPeriod, -1, "Sql"));
            }
            paramCol.Add(ConnectionFactory.GetParameter("@StartDate", this.mStartDateTime.Date, null, "Sql"));
            paramCol.Add(ConnectionFactory.GetParameter("@EndDate", this.mEndDateTime.Date, null, "Sql"));

            return (IDataParameter[])paramCol.ToArray(typeof(IDataParameter));
        }
        
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);
            PeriodItem copyFrom = (PeriodItem)dbObj;
            if (copyFrom != null)
            {
                this.mPeriod = copyFrom.Period;
                this.mStartDateTime = copyFrom.StartDateTime;
                this.mEndDateTime = copyFrom.EndDateTime;
            }
        }

        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            return true;
        }

        #endregion DataPortal
    }

}

#endif
