/*
 * Fetches the read-only actions of one incident stage, keyed by the stage's ID through a parent
 * criteria passed to the session. The overrides give the list base its select fields, the builder
 * that turns each row into an item, the empty-list constructor, the fetch context, the stored
 * procedure name and the view check. ROIncidentStageInfo.LoadActions calls the public factory to
 * fill its child list.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using Field=OblaVo.QueryBuilder.Field;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	public class ROIncidentStageActionInfoList : BacchusReadOnlyListBase<ROIncidentStageActionInfoList,ROIncidentStageActionInfo>
	{
		#region Factory methods
		internal static ROIncidentStageActionInfoList NewROIncidentStageActionInfoList()
		{
			return new ROIncidentStageActionInfoList();
		}

		public static ROIncidentStageActionInfoList GetROIncidentStageActionInfoList(ROIncidentStageInfo parent)
		{
			// A null parent throws here, before any fetch is attempted.
			var c = new ParentCriteria(parent.ID, typeof(ROIncidentStageActionInfoList));
			// The as cast yields null rather than throwing if the session hands back another list
			// type.
			return Session.Instance().GetList(c) as ROIncidentStageActionInfoList;
		}
		#endregion
	
		#region Factory call-backs

		protected override FieldCollection GetSelectFields()
		{
			return ROIncidentStageActionInfo.GetSelectProperties();
		}

		protected override ROIncidentStageActionInfo PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROIncidentStageActionInfo.GetROIncidentStageActionInfo(reader, textBased);
		}

		protected override ROIncidentStageActionInfoList CreateNewList()
		{
			return NewROIncidentStageActionInfoList();
		}
		#endregion
	
		#region Fetch Context properties
		
		protected override string FetchContext
		{
			get { return OccurrenceIncidentAction.ClassName; }
		}

		protected override string FetchSprocName
		{
			get { return "SelectROOccurrenceIncidentActionsByOccurrenceStageID"; }
		}
		
		#endregion
		
		#region Permissions
		protected override bool CanViewList()
		{
			return HasStaticPermission(SecurableCommandID.ViewOccurrenceIncidentStage);
		}
		#endregion

		
}}
