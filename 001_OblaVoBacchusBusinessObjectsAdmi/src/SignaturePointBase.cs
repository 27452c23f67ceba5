/*
 * Holds the fields shared by signature point objects and maps them to and from the data layer.
 * Each setter marks the object dirty only when the new value differs. Fetch loads the fields from
 * a reader either by column name or by position. GetParametersCollection turns the fields back
 * into stored-procedure parameters for insert and modify. GetPropertiesForType defines the select
 * column list, and the positional read relies on its order.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using System.Data;
using BusinessObject = OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	[Serializable]
	[AuditLogFriendlyName("Name")]
	public abstract class SignaturePointBase : BacchusAuditableBase
	{
        /// <summary>
        /// Protected so derived classes can read the raw values, as SignaturePoint does when it
        /// notifies the server after a save.
        /// </summary>
        protected string mName = String.Empty;
        protected string mMeaning = String.Empty;
        protected int mModule;
        protected bool mIsActive;

        #region Properties

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
		public virtual string Name
		{
			get { return mName; }
			set
			{
				if(value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name", mName);
				}
			}
		}

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public virtual string Meaning
        {
            get { return mMeaning; }
            set
            {
                if (value != mMeaning)
                {
                    mMeaning = value;
                    MarkDirtyNotify("Meaning", mMeaning);
                }
            }
        }

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public virtual int SignaturePointModule
        {
            get { return mModule; }
            set
            {
                if (value != mModule)
                {
                    mModule = value;
                    MarkDirtyNotify("Module", mModule);
                }
            }
        }

        [BusinessObject.VisibilityAttribute(BusinessObject.VisibilityTargets.Screen)]
        public virtual bool IsActive
        {
            get { return mIsActive; }
            set
            {
                if(value != mIsActive)
                {
                    mIsActive = value;
                    MarkDirtyNotify("IsActive", mIsActive);
                }
            }
        }

		#endregion

		#region SelectProperties

		public static FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("SignaturePoint");
		}

		/// <summary>
		/// For typeName "SignaturePoint" this yields six fields: SignaturePoint.ID, .Name,
		/// .Meaning, .Module, .IsActive, .Version. FetchViaIndex reads positions 0 to 5 in this
		/// same order, so reordering or inserting a field here means changing FetchViaIndex too.
		/// </summary>
		protected static FieldCollection GetPropertiesForType(string typeName)
		{
			FieldCollection selectProperties = new FieldCollection();

			selectProperties.Add(new Field(String.Format("{0}.ID", typeName)));
			selectProperties.Add(new Field(String.Format("{0}.Name", typeName)));
            selectProperties.Add(new Field(String.Format("{0}.Meaning", typeName)));
            selectProperties.Add(new Field(String.Format("{0}.Module", typeName)));
            selectProperties.Add(new Field(String.Format("{0}.IsActive", typeName)));
			selectProperties.Add(new Field(String.Format("{0}.Version", typeName)));

			return selectProperties;
		}

		#endregion

		#region Standard Members

		/// <summary>
		/// textBased picks reading by column name or by position. AfterFetch runs after either
		/// path.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				FetchViaColumnNames(reader);
			}
			else
			{
				FetchViaIndex(reader);
			}
			AfterFetch();
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("Name");
            mMeaning = reader.GetString("Meaning");
            mModule = reader.GetInt32("Module");
            mIsActive = reader.GetBoolean("IsActive");
            // Copies 8 bytes of the row version into VersionString, starting at offset 0 in both.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }
		

        /// <summary>
        /// Positions 0 to 5 must match the field order built in GetPropertiesForType.
        /// </summary>
        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            mName = reader.GetString(1);
            mMeaning = reader.GetString(2);
            mModule = reader.GetInt32(3);
            mIsActive = reader.GetBoolean(4);
            reader.GetBytes(5, 0, VersionString, 0, 8);
        }

		/// <summary>
		/// Reloads the stored state through the Fetch(int) overload, using the current ID.
		/// </summary>
		protected override void ReFetch()
		{
			Fetch(ID);
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

			ArrayList aList = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                aList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }
            aList.Add(ConnectionFactory.GetParameter("@Name", mName, string.Empty));
            aList.Add(ConnectionFactory.GetParameter("@Meaning", mMeaning, string.Empty));
            aList.Add(ConnectionFactory.GetParameter("@Module", mModule, -1));
            aList.Add(ConnectionFactory.GetParameter("@IsActive", mIsActive, null));

			return ((IDataParameter[])(aList.ToArray(typeof(IDataParameter))));
		}

		/// <summary>
		/// Copies only the four editable fields; ID and version stay as they are. An argument that
		/// is not a SignaturePointBase is ignored.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
            SignaturePointBase obj = dbObj as SignaturePointBase;

            if (obj != null)
            {
                mName = obj.Name;
                mMeaning = obj.Meaning;
                mModule = obj.SignaturePointModule;
                mIsActive = obj.IsActive;
            }
        }

		/// <summary>
		/// Name may be at most 200 characters and Meaning at most 2000, and Name is required. These
		/// checks run before the base rules.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			CheckStringLength(mName, 200, "Name");
            CheckStringLength(mMeaning, 2000, "Meaning");
            MandatoryCheck(mName, "Name");
			base.CheckSimpleRules();
		}

		#endregion
	}
}
