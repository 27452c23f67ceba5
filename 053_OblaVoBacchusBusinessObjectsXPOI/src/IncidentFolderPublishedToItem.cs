/*
 * Links one IncidentFolder to one Person it is published to. Each reference is the single end of a
 * named association.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    /// <summary>
    /// Person an incident folder is published to
    /// </summary>
    public partial class IncidentFolderPublishedToItem : IncidentBaseObject
    {
	    public IncidentFolderPublishedToItem(Session session) : base (session)
        {
        }

		[Association("IncidentFolderPublishedToItemReferencesIncidentFolder")]
		public IncidentFolder IncidentFolderID
		{
			get
			{
				return fIncidentFolderID;
			}
			set
			{
				SetPropertyValue("IncidentFolderID", ref fIncidentFolderID, value);
			}
		}

		private IncidentFolder fIncidentFolderID;
		/// <summary>
		/// The matching collection on Person must declare this same association name for the pair
		/// to bind.
		/// </summary>
		[Association("IncidentFolderPublishedToItemReferencesPerson")]
		public Person PersonID
		{
			get
			{
				return fPersonID;
			}
			set
			{
				SetPropertyValue("PersonID", ref fPersonID, value);
			}
		}

		private Person fPersonID;
	}

}
