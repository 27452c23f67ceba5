/*
 * Read-only lookup list of standard event templates, loaded in one call to the
 * SelectStandardEventTemplates procedure and kept in name order. It follows the
 * StandardEventTemplate channel itself. Added inserts a read-only copy at its sorted place,
 * Updated renames the matching entry and Deleted drops it by ID. Each change briefly lifts
 * IsReadOnly so the list can be altered.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla;
using Csla.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	[Serializable()]
	[ReferenceList(null, SecurableCommandID.NA)]
	[ActiveObjects.RegisterAttribute("___ALL_EVENTS___"),SubscribeAttribute("StandardEventTemplate")]
	public class StandardEventTemplatesLookupList : BacchusReadOnlyListBase<StandardEventTemplatesLookupList, ROStandardEventTemplate>
	{
		

		#region Factory Methods
		
		public static StandardEventTemplatesLookupList NewStandardEventTemplatesLookupList()
		{
			return new StandardEventTemplatesLookupList();
		}
		
		public static StandardEventTemplatesLookupList GetStandardEventTemplatesLookupList()
		{
			return (StandardEventTemplatesLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(StandardEventTemplatesLookupList)));
		}


		public static StandardEventTemplatesLookupList GetStandardEventTemplatesLookupList(Condition condition)
		{
			// A condition switches the criteria to DynamicCriteria; the overload without one uses
			// DefaultCriteria.
			return (StandardEventTemplatesLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(StandardEventTemplatesLookupList)));
		}
		
		private StandardEventTemplatesLookupList()
		{
			RegisterAndSubscribe();
		}

		#endregion
		
		#region Data Access

		protected override string FetchSprocName
		{
			get { return "SelectStandardEventTemplates"; }
		}

		protected override FieldCollection GetSelectFields() {
			return ROStandardEventTemplate.GetSelectProperties();
		}

		protected override ROStandardEventTemplate PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROStandardEventTemplate.GetROStandardEventTemplate(reader, textBased);
		}
		
		
    	protected override string FetchContext
    	{
    		get { return "StandardEventTemplate"; }
    	}
    	
    	/// <summary>
    	/// Runs the procedure on this list's connection and hands the rows to the base Fetch as
    	/// text-based; the using block disposes the reader once all rows are read.
    	/// </summary>
    	protected override void Fetch()
		{
        	using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, ConnectionID)))
        	{
				Fetch(reader, true);
			}
		}

		/// <summary>
		/// Names other than Added, Updated and Deleted are ignored, and unlike
		/// StandardEventTemplatesList the base handler is not called.
		/// </summary>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
            switch (e.Name)
			{
				case "Added":
					Add((StandardEventTemplate)e.Value);
					break;

				case "Updated":
					Update((StandardEventTemplate)e.Value);
					break;

				case "Deleted":
					Remove((StandardEventTemplate)e.Value);
					break;
			}
		}


    	/// <summary>
    	/// Inserts before the first entry whose name sorts after the new one, so equal names keep
    	/// their arrival order; if none is found, it appends. For Alpha, Delta, adding Beta stops
    	/// at index 1 and gives Alpha, Beta, Delta; adding Zulu finds no later name and goes to the
    	/// end. If no read-only copy is made, nothing is added.
    	/// </summary>
    	protected virtual void Add(StandardEventTemplate template)
    	{
            ROStandardEventTemplate sharedTemplate = ROStandardEventTemplate.NewROStandardEventTemplate(template);
            if (sharedTemplate == null) { return; }

            int insertIndex = -1;
            for (int i = 0; i < this.Count; i++)
            {
                ROStandardEventTemplate current = this[i];

                if (sharedTemplate.Name.CompareTo(current.Name) < 0)
                {
                    insertIndex = i;
                    break;
                }
            }

            // The list is read-only at all other times, so it is unlocked only for this insert and
            // locked again straight after.
            this.IsReadOnly = false;
            this.Insert(insertIndex == -1 ? this.Count : insertIndex, sharedTemplate);
            this.IsReadOnly = true;
    	}

        /// <summary>
        /// Matches on ID rather than reference, because the entries are read-only copies and never
        /// the template objects themselves.
        /// </summary>
        public void Remove(StandardEventTemplate itemToRemove)
        {
            foreach (ROStandardEventTemplate searchItem in this)
            {
                if (searchItem.ID == itemToRemove.ID)
                {
                    this.IsReadOnly = false;
                    // This calls the collection's own Remove with the read-only item, not this
                    // method; the break right after it ends the loop before the changed list is
                    // enumerated again.
                    this.Remove(searchItem);
                    this.IsReadOnly = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Only the name is refreshed, taken from the template's Title. The entry keeps its
        /// position, and a template that is not in the list is not added.
        /// </summary>
        protected virtual void Update(StandardEventTemplate updatedObject)
    	{
            ROStandardEventTemplate item = this.ItemByID(updatedObject.ID);
            if (item != null)
            {
                item.UpdateName(updatedObject.Title);
            }
    	}
		#endregion
		
		#region ReadOnly List Template Methods
		#endregion
	}
}
