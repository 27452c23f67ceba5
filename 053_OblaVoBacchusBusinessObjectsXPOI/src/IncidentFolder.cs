/*
 * Stores a named incident folder with a comment, its creation date, the creator's ID, optional
 * view and folder type codes, a visibility flag and a saved criteria string. It also holds the
 * list of people the folder is published to. Each setter goes through SetPropertyValue, so the
 * session marks the folder as modified. The published-to list is the many side of an association
 * whose single end is IncidentFolderPublishedToItem.IncidentFolderID.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    /// <summary>
    /// folder for incident
    /// </summary>
    public partial class IncidentFolder : IncidentBaseObject
    {
        public IncidentFolder(Session session) : base (session)
        {
        }

		private string _Name;
		[Size(200)]
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				SetPropertyValue<string>("Name", ref _Name, value);
			}
		}

		private string _Comment;
		[ReportBrowsable(false)]
		[Size(2000)]
		public string Comment
		{
			get
			{
				return _Comment;
			}
			set
			{
				SetPropertyValue<string>("Comment", ref _Comment, value);
			}
		}

		/// <summary>
		/// This value is stored in the DateCreated column, but code and criteria refer to it by the
		/// property name CreatedDateTime.
		/// </summary>
		private DateTime _CreatedDateTime;
		[ReportBrowsable(false)]
		[Persistent("DateCreated")]
		public DateTime CreatedDateTime
		{
			get
			{
				return _CreatedDateTime;
			}
			set
			{
				SetPropertyValue<DateTime>("CreatedDateTime", ref _CreatedDateTime, value);
			}
		}

		/// <summary>
		/// The type is nullable, so an unset view type is stored as null rather than as 0.
		/// </summary>
		private int? _RegisterViewType;
		[ReportBrowsable(false)]
		public int? RegisterViewType {
			get {
				return _RegisterViewType;
			}
			set
			{
				SetPropertyValue("RegisterViewType", ref _RegisterViewType, value);
			}
		}

		private bool _IsVisible;
		[ReportBrowsable(false)]
		public bool IsVisible {
			get
			{
				return _IsVisible;
			}
			set
			{
				SetPropertyValue("IsVisible", ref _IsVisible, value);
			}
		}

		/// <summary>
		/// This is a plain integer rather than a Person reference, so it has no association or
		/// navigation. The Indexed attribute creates a database index named Person on this column.
		/// </summary>
		private int _CreatedByPersonID;
		[ReportBrowsable(false)]
		[Indexed(Name = "Person")]
		public int CreatedByPersonID {
			get
			{
				return _CreatedByPersonID;
			}
			set
			{
				SetPropertyValue<int>("CreatedByPersonID", ref _CreatedByPersonID, value);
			}
		}

		
		private string _SearchCriteria;
		/// <summary>
		/// Search criteria (as string) used to produce the set of Incidents in this folder
		/// </summary>
		[ReportBrowsable(false)]
		public string SearchCriteria
		{
			get
			{
				return _SearchCriteria;
			}
			set
			{
				SetPropertyValue<string>("SearchCriteria", ref _SearchCriteria, value);
			}
		}

		private int? _FolderType;
		/// <summary>
		/// Folder type
		/// </summary>
		[ReportBrowsable(false)]
		public int? FolderType {
			get {
				return _FolderType;
			}
			set
			{
				SetPropertyValue("FolderType", ref _FolderType, value);
			}
		}

		/// <summary>
		/// GetCollection loads this list from the session. Adding an item to it sets that item's
		/// IncidentFolderID to this folder through the association.
		/// </summary>
		[Association("IncidentFolderPublishedToItemReferencesIncidentFolder", typeof(IncidentFolderPublishedToItem))]
		[ReportBrowsable(false)]
		public XPCollection<IncidentFolderPublishedToItem> IncidentFolderPublishedToItems
		{
			get
			{
				return GetCollection<IncidentFolderPublishedToItem>("IncidentFolderPublishedToItems");
			}
		}

    }

}
