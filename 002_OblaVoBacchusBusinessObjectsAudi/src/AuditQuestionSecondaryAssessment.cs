/*
 * Represents one secondary assessment for audit questions, built on the shared managed list item
 * base. New items take a fresh ID from Session2. Existing ones are loaded by ID through Session2
 * or built from a row of a list query. Select fields come from the base for this type's name, and
 * the security object type and module tie it to the Audits module.
 */
using System;
using System.Data;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Utilities;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
	public class AuditQuestionSecondaryAssessment : ManagedListItemBase
	{
		private AuditQuestionSecondaryAssessment() : base(false) {}
		private AuditQuestionSecondaryAssessment(int ID) : base(ID, false) { }

		#region Properties

		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			return ManagedListItemBase.GetSelectProperties(typeof(AuditQuestionSecondaryAssessment).Name, false);
		}

		#endregion

		#region Factory Methods

		public static AuditQuestionSecondaryAssessment NewAuditQuestionSecondaryAssessment()
		{
			// The ID comes from Session2.NewID at creation rather than from a database insert.
			return new AuditQuestionSecondaryAssessment(Session2.NewID);
		}

		public static AuditQuestionSecondaryAssessment GetAuditQuestionSecondaryAssessment(int ID)
		{
			// Loading by ID goes through Session2 with the default criteria for this type.
			return (AuditQuestionSecondaryAssessment)Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(ID, typeof(AuditQuestionSecondaryAssessment)));
		}

		internal static AuditQuestionSecondaryAssessment GetAuditQuestionSecondaryAssessment(SafeDataReader reader)
		{		
			AuditQuestionSecondaryAssessment Item = new AuditQuestionSecondaryAssessment();
			Item.Fetch(reader, false);
			return (Item);
		}
		
		#endregion

		#region DataAccess
		
		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes use the base parameters unchanged. Other updates get the base parameters
			// copied through an ArrayList into a new IDataParameter array.
			if(updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection (updateType);
			ArrayList paramCollection = new ArrayList(base.GetParametersCollection(updateType));
			return (IDataParameter[])paramCollection.ToArray(typeof(IDataParameter));
		}

		#endregion

		protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
		{
			get { return OblaVo.Bacchus.Security.Common.SecurableObjectType.AuditQuestionSecondaryAssessment; }
		}

		protected override CommonTypes.ModuleKey Module
		{
			get { return CommonTypes.ModuleKey.Audits; }
		}
	}
}
