using System;
using Csla;
using Csla.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;
using OblaVo.ActiveObjects;
using OblaVo.QueryBuilder;
using OblaVo.Utilities;
using Garnoro.BusinessObjects.OccurrencesCommon;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// <see cref="UIElementList"/> is a collection of <see cref="UIElement"/> objects.
	/// This is an generated <see cref="UIElementList"/> business object.
	/// </summary>
	[Serializable]
	[Subscribe("UIElement")]
	[Register("___ALL_EVENTS___")]
	public class UIElementList : BacchusRootListBase<UIElementList, UIElement>
	{
	#region Business Methods


        private Hashtable mHash;
        private bool mGroup;
        private string mGroupName;
        /// <summary>
        /// This default matches the ascending FieldName order that the select fields request.
        /// </summary>
        private string mSortField = "UIElement.FieldName";

        public bool IsGroup
        {
            get { return mGroup; }
            set { mGroup = value; }
        }

        public string GroupName
        {
            get { return mGroupName; }
            set { mGroupName = value; }
        }

        public string SortField
        {
            set { mSortField = value; }
        }

        #endregion

	#region Factory Methods

	private UIElementList()
	{
		RegisterAndSubscribe();
	}
	
	/// <summary>
	/// Factory method. Creates a new <see cref="UIElementList" /> collection.
	/// </summary>
	/// <returns>A reference to the new <see cref="UIElementList" /> object.</returns>
	public static UIElementList NewUIElementList() { return new UIElementList(); }
	
	/// <summary>
	/// Factory method. Loads the whole <see cref="UIElementList"/> collection and indexes it by element name.
	/// See <see cref="GetUIElementList(Condition)"/> for searching.
	/// </summary>
	/// <returns>A reference to the fetched <see cref="UIElementList" /> collection.</returns>
	public static UIElementList GetUIElementList() 
	{ 
		// Only this whole-list factory builds the name index. Lists from a search condition or
		// from paging are looked up by linear scan.
		UIElementList list = GetUIElementList(null);
		list.ApplyHash();
		return list;
	}

        public static UIElementList GetUIElementListFromRange(IEnumerable<IUIElement> elements)
        {
            UIElementList list = NewUIElementList();
            list.BeginUpdate();
            // BeginUpdate and EndUpdate bracket the bulk add. The index is built only afterwards,
            // so Add skips the per-item hash update during the loop.
            elements.ForEach(e => list.Add(UIElement.GetUIElement(e)));
            list.EndUpdate();
            list.ApplyHash();
            return list;
        }

    /// <summary>
	/// Factory method. Loads a <see cref="UIElementList"/> collection with the search results.
	/// </summary>
	/// <returns>A reference to the fetched <see cref="UIElementList" /> object.</returns>
	public static UIElementList GetUIElementList(Condition searchCondition) 
	{ 
	   return 	(UIElementList) Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(UIElementList))); 
      }
	
	/// <summary>
	/// Reads a searchable range of <see cref="UIElementList" /> records sorted by <b>FieldName</b> from
	/// the database and loads the collection page by page.
	/// </summary>
	/// <param name="condition">Specifies your search criteria.</param>
	/// <param name="listPaged">The callback to notify </param>	
	/// <param name="state">The optional state variable that the event handler will recognize.</param>	
	public static void PageUIElementList(Condition condition, ListPagedCallback listPaged, object state)
	{ 
		Session.Instance().PageList(
			new DefaultCriteria(condition, 
			typeof(UIElementList)),
				listPaged, state); 
	}
	#endregion

	#region Overrides
	/// <summary>
	/// Method to define field selection mapping
     /// </summary>
	 protected override FieldCollection GetSelectFields()
	   {
	     return UIElementBase<UIElement>.GetSelectProperties();
	   }

	/// <summary>
	/// Method to populate a <see cref="UIElement"/> object from a reader
     /// </summary>
	   protected override UIElement PopulateObject(SafeDataReader reader)
	   {
	     return UIElement.GetUIElement(reader);
	   }

	/// <summary>
	/// Method to get a new <see cref="UIElementList" /> list
     /// </summary>
	 	   protected override UIElementList GetNewList() { return NewUIElementList(); }

	/// <summary>
	/// Method to get the table name of this collection
     /// </summary>
	   protected override string GetFetchContext() { return "UIElement";}
	#endregion

	#region Methods
	
		/// <summary>
		/// Returns UIElement for this UIElementName
		/// </summary>
		public UIElement GetUIElementByName(string elementName)
		{
		    // Once ApplyHash has run, the lookup uses only the index. A name missing from the
		    // index yields null even if a matching element is in the list.
		    if (mHash != null)
		        return mHash[elementName] as UIElement;

			// Without the index this is a linear scan that returns the first element whose
			// ElementName matches, or null if none does.
			foreach(UIElement element in this)
			{
				if (element.ElementName == elementName)
					return element;
			}					
			return null;
		}

		/// <summary>
		/// Add object to collection
		/// </summary>
		public void Add(UIElement element)
		{
			base.Add(element);

		    if (mHash == null)
		        return;

            // Replacing the entry on a duplicate name keeps the index pointing at the most
            // recently added element, while the list itself keeps both.
            if (!mHash.ContainsKey(element.ElementName))
                mHash.Add(element.ElementName, element);
            else
                mHash[element.ElementName] = element;
		}

        public void ApplyHash()
        {
            // Rebuilds the name index from the current contents. Until it is first called, lookups
            // fall back to scanning the list.
            mHash = new Hashtable();
            List<UIElement> items = this.ToList();
            foreach (var uiElement in items)
            {
                // A duplicate ElementName replaces the earlier entry, so the later element is
                // indexed. A null ElementName throws.
                mHash[uiElement.ElementName] = uiElement;
            }
        }

    #endregion

		/// <summary>
		/// Update the collection based upon datachannel changes.
		/// </summary>
		/// <param name="sender">Source of the update</param>
		/// <param name="channelName">The name of the datachannel which issued the update</param>
		/// <param name="e">The notification arguments</param>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			if (e.Name == "Added")
			{
                // Added elements go through the overload that also updates the name index, if one
                // exists.
                Add(e.Value as UIElement);
			}

			base.OnChannelNotification(sender, channelName, e);
            // The index is rebuilt after the base handling so that it reflects any removals or
            // changes the notification caused, not just additions.
            ApplyHash();
		}
	}
}
