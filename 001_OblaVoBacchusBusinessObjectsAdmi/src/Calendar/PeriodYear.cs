#if !SILVERLIGHT
using System;
using System.Data;
using System.Collections;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;

using OblaVo.QueryBuilder;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Calendar
{
	[Serializable()]
    public class PeriodYearList : BacchusRootCollectionBase2
    {
        #region Factory Methods

        protected override FieldCollection GetSelectFields()
        {
            return PeriodYear.GetSelectFields();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return PeriodYear.FetchFromReader(reader);
        }
        
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return new PeriodYearList();
        }


        public static PeriodYearList GetPeriodYearList()
        {
            return CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(new OblaVo.Filters.Conditions.Condition(), typeof(PeriodYearList))) as PeriodYearList;
        }

        protected override string GetFetchContext()
        {
            return "PeriodYear";
        }

        #endregion Factory Methods

        public PeriodYear this[int index]
        {
            get { return List[index] as PeriodYear; }
        }
    }
	
	
	
	[Serializable()]
	public class PeriodYear : BacchusCachableBase
	{

        #region Variables
	
		private string mTitle;
		
		private int mStartingYear; //read-only
        
        #endregion Variables
        
        #region Properties 

        public PeriodItemCollection Periods
        {
            get
            {
                return mPeriodItems;
            }
        }
		#endregion Properties

        #region Variables
        
		private SmartDate mPeriod1StartDate = new SmartDate(true);
		
		private SmartDate mPeriod1EndDate = new SmartDate(true);

        private PeriodItemCollection mPeriodItems = new PeriodItemCollection();
        
        #endregion Variables

        #region Constructors
	  
		private PeriodYear() 
        { /* Require Use Of Factory Method(s) */ }

        private PeriodYear(DateTime startDate)
        {
            mPeriod1StartDate = new SmartDate(startDate);
            mStartingYear = mPeriod1StartDate.Date.Year;

            DateTime period1End = mPeriod1StartDate.Add(TimeSpan.FromDays(27));
            mPeriod1EndDate = new SmartDate(period1End);

            CalculatePeriods();
        }

        protected override void ReFetch()
        {
            Fetch(ID);
        }

        #endregion Constructors

        #region Validation Rules

        protected override void CheckSimpleRules()
        {
            BrokenRules.Assert("TitleRequired", "You must supply a title", "Title", string.IsNullOrEmpty(mTitle));
		    if (!string.IsNullOrEmpty(mTitle))
		    {
		        BrokenRules.Assert("TitleTooLong", "Title must be 200 characters or less.", "Title", mTitle.Length > 200);
		    }

		    BrokenRules.Assert("Period1StartDateRequired", "You must supply the period 1 start date", "Period1StartDate", mPeriod1StartDate.IsEmpty);
		    BrokenRules.Assert("Period1EndDateRequired", "You must supply the period 1 end date", "Period1EndDate", mPeriod1EndDate.IsEmpty);

            BrokenRules.Assert("Period1StartDateBeforeEndDate", "The year start date must be before the Period 1 end date", "Period1EndDate", mPeriod1StartDate.Date >= mPeriod1EndDate.Date);
            BrokenRules.Assert("Period1StartDateBeforeEndDate", "The Period 1 end date should be after the year start date.", "Period1StartDate", mPeriod1StartDate.Date >= mPeriod1EndDate.Date);
            
            BrokenRules.Assert("LastPeriodHasNoDuration", 
                "You must specifiy the start and end dates of the first period such that there is at least 1 day remaining for period 13",
                "Period1EndDate", 
                Periods.GetPeriod(13) != null && Periods.GetPeriod(13).Length <= 0);

		    base.CheckSimpleRules ();
		}

	    protected override void CheckDelayedRules()
	    {
	        base.CheckDelayedRules();
	    }

        #endregion Validation Rules

        #region Factory Methods
        
		public static PeriodYear NewPeriodYear(DateTime startDate)
		{
			return new PeriodYear(startDate);
		}
		

        public static PeriodYear FetchFromReader(SafeDataReader reader)
        {
            PeriodYear returnValue = new PeriodYear();
            returnValue.Fetch(reader, false);
            return returnValue;
        }

		#endregion Factory Methods

        #region DataPortal

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);

            IMetadataServer server = ApplicationServerClientProxy.DefaultInstance().GetMetadataServer();
            server.RefreshPeriodCache(IdentityUtils.GetCurrentUserConnectionID());
        }
 
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                
                mTitle = reader.GetString("Title");
                mStartingYear = reader.GetInt32("Year");
                
                mPeriod1StartDate = reader.GetSmartDate("Period1StartDate");
                
                mPeriod1EndDate = reader.GetSmartDate("Period1EndDate");

                reader.GetBytes("Version", 0, VersionString, 0, 8);
            }
            else
            {
                SetID(reader.GetInt32(0));
				
                mTitle = reader.GetString(1);
                mStartingYear = reader.GetInt32(2);
				
                mPeriod1StartDate = reader.GetSmartDate(3);
				
                mPeriod1EndDate = reader.GetSmartDate(4);

                reader.GetBytes(5, 0, VersionString, 0, 8);
            }
            FetchChildren();
            AfterFetch();
        }

        private void FetchChildren()
        {
            mPeriodItems = PeriodItemCollection.GetPeriodItemCollection(this);
        }
        
        protected override void ApplySecurity()
        {
            mCanView = true;
        }

        protected override IDataParameter[] GetParametersCollection(bool updating)
        {
           System.Collections.ArrayList paramCol = new System.Collections.ArrayList();
            
			if(updating)
			{
				paramCol.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
			}
			
			paramCol.Add(ConnectionFactory.GetParameter("@Title", mTitle, string.Empty, "Sql"));
			
			paramCol.Add(ConnectionFactory.GetParameter("@Year", mStartingYear, -1, "Sql"));
			
			paramCol.Add(ConnectionFactory.GetParameter("@Period1StartDate", mPeriod1StartDate.DBValue, DateTime.MinValue, "Sql"));
			
			paramCol.Add(ConnectionFactory.GetParameter("@Period1EndDate", mPeriod1EndDate.DBValue, DateTime.MinValue, "Sql"));

            return(IDataParameter[])paramCol.ToArray(typeof(IDataParameter));

        }
       
        // Update Child Collections
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            mPeriodItems.Update(this, args);
            base.DoUpdateChildCollections(args);
        }
        #endregion DataPortal
	
        #region Properties

        public int StartingYear
        {
            get
            {
                return mStartingYear;
            }
        }

        public string Period1StartDate
        {
            get
            {
                DateFormat.ApplyFormat(mPeriod1StartDate);
                return mPeriod1StartDate.Text;
            }

            set
            {
                if (value != mPeriod1StartDate.Text)
                {
                    mPeriod1StartDate.Text = value;
                    MarkDirtyNotify("Period1StartDate", mPeriod1StartDate);
                    mStartingYear = mPeriod1StartDate.Date.Year;
                    CalculatePeriods();
                }
            }
        }

        public int Period1Duration
        {
            get
            {
                return (mPeriod1EndDate.Date.AddDays(1) - mPeriod1StartDate.Date).Days;
            }
        }

        public string Period1EndDate
        {
            get
            {
                DateFormat.ApplyFormat(mPeriod1EndDate);
                return mPeriod1EndDate.Text;
            }

            set
            {
                if (value != mPeriod1EndDate.Text)
                {
                    mPeriod1EndDate.Text = value;
                    MarkDirtyNotify("Period1EndDate", mPeriod1EndDate);
                    CalculatePeriods();
                }
            }
        }

        public String Title
        {
            get
            {
                return mTitle;
            }

            set
            {
                if (value != mTitle)
                {
                    this.mTitle = value;
                    this.MarkDirtyNotify("Title", mTitle);
                }
            }
        }

        public int Period13Duration
        {
            get
            {
                var period = mPeriodItems.GetPeriod(13);
                return  period != null ? period.Length : 0;
            }
        }

        #endregion Properties

        #region Methods
        private void CalculatePeriods()
        {
            mPeriodItems.BeginUpdate();
            CalculatePeriods(mPeriodItems, mPeriod1StartDate, mPeriod1EndDate);
            mPeriodItems.EndUpdate();
        }


        private static void CalculatePeriods(PeriodItemCollection periodItems,
            SmartDate period1StartDate,
            SmartDate period1EndDate)
        {
            if (period1StartDate.IsEmpty || period1EndDate.IsEmpty)
            { return; }

            periodItems.ReplacePeriod(1, period1StartDate.Date, period1EndDate.Date);

            var periodStart = period1EndDate.Add(TimeSpan.FromDays(1));
            for (int period = 2; period < 13; period++)
            {
                DateTime periodEnd = periodStart.Add(TimeSpan.FromDays(27));
                periodItems.ReplacePeriod(period, periodStart, periodEnd);
                periodStart = periodEnd.AddDays(1);
            }
            DateTime end = period1StartDate.Date;
            end = end.AddYears(1);

            var lastPeriodEnd = end.Subtract(TimeSpan.FromDays(1));
            periodItems.ReplacePeriod(13, periodStart, lastPeriodEnd);
        }
        #endregion Methods
        
        #region QueryBuilder Additions

        public static FieldCollection GetSelectFields()
        {
            FieldCollection fields = new FieldCollection
            {
				"PeriodYear.ID", 
				"PeriodYear.Title", 
				"PeriodYear.Year", 
				"PeriodYear.Period1StartDate", 
				"PeriodYear.Period1EndDate",
				"PeriodYear.Version",
            };
            return fields;
        }

    #endregion QueryBuilder Additions

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			PeriodYear copyFrom = (PeriodYear)dbObj;
			if (copyFrom != null)
			{
				this.mTitle = copyFrom.mTitle;
				this.mStartingYear = copyFrom.mStartingYear;
				this.mPeriod1EndDate.Text = copyFrom.Period1EndDate;
				this.mPeriod1StartDate.Text = copyFrom.Period1StartDate;
			}
			base.CopyValuesTo (dbObj);
		}
	}
}
#endif
