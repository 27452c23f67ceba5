/*
 * Holds a root-level list of CompetencyTemplate objects, fetched through Session2 with an optional
 * search Condition. The list stays in step with newly saved templates through the
 * "CompetencyTemplate" channel. Both public factories register the list to that channel before
 * returning it. When an "Added" notification arrives, the template carried in the event is
 * appended. The overrides give the base the select fields from CompetencyTemplate, a per-row
 * builder, a fresh registered list, and the fetch context name.
 */
using System;

using CSLA.Data;
using DevExpress.Xpo;
using CSLA;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class CompetencyTemplatesList : BacchusRootCollectionBase2
	{
		#region Business Properties
		
		public new CompetencyTemplate this[int index]
		{
			get { return List[index] as CompetencyTemplate; }
		}

		#endregion

		#region Constructors

		private CompetencyTemplatesList()
		{ /* require use of factory methods */
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The typed Add, Remove and Contains restrict the base list operations to
        /// CompetencyTemplate items.
        /// </summary>
        public void Add(CompetencyTemplate type)
        {
            base.Add(type);
        }

        public void Remove(CompetencyTemplate type)
        {
            base.Remove(type);
        }

        public bool Contains(CompetencyTemplate type)
        {
            return base.Contains(type);
        }

        #endregion

        #region Factory Methods

        public static CompetencyTemplatesList NewCompetencyTemplatesList()
		{
			var list = new CompetencyTemplatesList();
            list.RegisterToChannel("CompetencyTemplate");
            return list;
		}

		public static CompetencyTemplatesList GetCompetencyTemplatesList()
		{
            // Passes a null condition into the criteria, so no search filter is supplied.
            return GetCompetencyTemplatesList(null);
		}

		public static CompetencyTemplatesList GetCompetencyTemplatesList(Condition searchCondition)
		{            
            var list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CompetencyTemplatesList)))
                as CompetencyTemplatesList;
            // Registration happens after the fetch, so only notifications sent from then on reach
            // this list.
            list.RegisterToChannel("CompetencyTemplate");
            return list;
		}

		#endregion

        #region Utility Methods

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return CompetencyTemplate.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return CompetencyTemplate.GetCompetencyTemplate(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Because this goes through the public factory, the fresh list is already registered
            // to the "CompetencyTemplate" channel.
            return NewCompetencyTemplatesList();
        }

        protected override string GetFetchContext()
        {
            return "CompetencyTemplate";
        }

        protected override void OnChannelNotification(EventBase evt)
        {
            // The base handler runs first. Only events named "Added" are acted on here, and the
            // event value is appended as a CompetencyTemplate.
            base.OnChannelNotification(evt);
            var ce = evt as ChannelEvent;
            if (ce.Name.Equals("Added"))
            {
                Add(ce.Value as CompetencyTemplate);
            }
        }
        #endregion
	}
}
