/*
 * Non-generic collection of incident summaries with the same lookup shape as the equipment list:
 * by reference or ID, with deleted items checked separately.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IIncidentSummaryList  : System.Collections.ICollection, System.Collections.IEnumerable
	{
		IIncidentSummary Add( IIncidentSummary item );
		bool Contains( IIncidentSummary item );
		bool ContainsDeleted( IIncidentSummary item );
		bool Contains(int ID);
		bool ContainsDeleted(int ID);
		IIncidentSummary ItemByID(int ID);
		IIncidentSummary this[ int index ]{get;}
		void Remove( IIncidentSummary item);
	}
}
