/*
 * Non-generic collection of equipment item summaries. Items can be looked up by reference or by
 * ID, and deleted items are checked separately from live ones.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IEquipmentItemSummarysList  : System.Collections.ICollection, System.Collections.IEnumerable
	{
		IEquipmentItemSummary Add( IEquipmentItemSummary item );
		bool Contains( IEquipmentItemSummary item );
		bool ContainsDeleted( IEquipmentItemSummary item );
		bool Contains(int ID);
		bool ContainsDeleted(int ID);
		IEquipmentItemSummary ItemByID(int ID);
		IEquipmentItemSummary this[ int index ]{get;}
		void Remove( IEquipmentItemSummary item);
	}
}
