/*
 * Describes an editable, cloneable analysis folder with full and simple search conditions, a
 * status, a document definition string, a trend flag and its published-to items.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IAnalysisFolder:System.ICloneable
	{
		OblaVo.Filters.Conditions.Condition SearchCondition
		{
			get;
			set;
		}
		CSLA.BusinessBase Save();
		FolderPublishedToItemsCollection PublishedToItemsCollection
		{
			get;
		}
		FolderStatus FolderStatus
		{
			get;
			set;
		}
		/// <summary>
		/// BeginEdit and ApplyEdit bracket changes to the settable properties.
		/// </summary>
		void BeginEdit();
		void ApplyEdit();
		string DocumentDef
		{
			get;
			set;
		}
		OblaVo.Filters.Conditions.Condition SimpleSearchCondition
		{
			get;
			set;
		}
		bool IsSimpleFilterActive
		{
			get;
			set;
		}
		bool IsTrendFolder
		{
			get;
			set;
		}
	}
}
