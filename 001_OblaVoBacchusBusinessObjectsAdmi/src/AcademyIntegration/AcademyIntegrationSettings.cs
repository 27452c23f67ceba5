#if !SILVERLIGHT
using System;
using System.Collections;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Administration.AcademyIntegration
{
    [Serializable()]
    public class AcademyIntegrationSettings : BacchusBusinessBase2
    {
        #region Variables
        
        
		private string mAcademyUrl = string.Empty;
		
		private string mAcademyAPIKey = string.Empty;
		
		private string mAcademyAPIVer = string.Empty;
        
        #endregion Variables

        #region Constructors
        
        private AcademyIntegrationSettings()
        {
            RegisterToObjects();
        }
        
        private AcademyIntegrationSettings(Int32 id) : this()
        { 
            SetID(id);
        }

        #endregion Constructors


        #region Factory Methods
        
        public static AcademyIntegrationSettings NewAcademyIntegrationSettings()
        {
			return new AcademyIntegrationSettings (Session2.NewID);
		}
        
        public static AcademyIntegrationSettings GetAcademyIntegrationSettings()
        {

            return Session2.Instance().GetObject(new DefaultCriteria(1,typeof(AcademyIntegrationSettings)))
                           as AcademyIntegrationSettings;
        }
        
        #endregion Factory Methods

        #region Properties

        
		public string AcademyUrl
		{
		    get 
            {
                return mAcademyUrl;
            }
		    set
            {
                if (value != mAcademyUrl)
                {
                    mAcademyUrl = value;
                    MarkDirtyNotify("AcademyURL", mAcademyUrl);
                }
            }
		}
	
		
		public string AcademyApiKey
		{
		    get 
            {
                return mAcademyAPIKey;
            }
		    set
            {
                if (value != mAcademyAPIKey)
                {
                    mAcademyAPIKey = value;
                    MarkDirtyNotify("AcademyAPIKey", mAcademyAPIKey);
                }
            }
		}
	
		
		public string AcademyApiVer
		{
		    get 
            {
                return mAcademyAPIVer;
            }
		    set
            {
                if (value != mAcademyAPIVer)
                {
                    mAcademyAPIVer = value;
                    MarkDirtyNotify("AcademyAPIVer", mAcademyAPIVer);
                }
            }
		}
	
        #endregion Properties

        protected override void ApplySecurity()
        {
            mCanView = true;
        }

        #region Data Portal
        
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if(textBased)
            {
                FetchViaColumnNames(reader);
            }
            else
            {
                FetchViaIndex(reader);
            }
            AfterFetch();
        }

        
        protected override IDataParameter[] GetParametersCollection(
            BusinessBaseUpdateType updateType)
        {
            if(updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            System.Collections.ArrayList paramCol 
                = new System.Collections.ArrayList();
		
			paramCol.Add(ConnectionFactory.GetParameter("@ID",	ID));

		
			paramCol.Add(ConnectionFactory.GetParameter("@AcademyURL",	mAcademyUrl));

		
			paramCol.Add(ConnectionFactory.GetParameter("@AcademyAPIKey",	mAcademyAPIKey));

		
			paramCol.Add(ConnectionFactory.GetParameter("@AcademyAPIVer",	mAcademyAPIVer));

		
            return(IDataParameter[])paramCol.ToArray(typeof(IDataParameter));
        }

        
        protected void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            
            mAcademyUrl = reader.GetString("AcademyURL");
            
            mAcademyAPIKey = reader.GetString("AcademyAPIKey");
            
            mAcademyAPIVer = reader.GetString("AcademyAPIVer");
		
            reader.GetBytes("Version", 0, VersionString, 0, 8);
		
        }

        
        protected void FetchViaIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            
            mAcademyUrl = reader.GetString(1);
            
            mAcademyAPIKey = reader.GetString(2);
            
            mAcademyAPIVer = reader.GetString(3);
		
            reader.GetBytes(4, 0, VersionString, 0, 8);
		
        }

        
        
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            AcademyIntegrationSettings source = dbObj as AcademyIntegrationSettings;

            if (source != null)
            {
				mAcademyUrl = source.AcademyUrl;
				
				mAcademyAPIKey = source.AcademyApiKey;
				
				mAcademyAPIVer = source.AcademyApiVer;
            }
        }

        
		protected override void ReFetch()
		{
		    Fetch(ID);
		}
        #endregion Data Portal
    }
}
#endif
