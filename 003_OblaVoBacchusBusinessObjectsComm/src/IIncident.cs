/*
 * Defines incident status values, and a full incident contract that adds audit linkage, a
 * last-finding flag and equipment items to the incident summary.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum SystemIncidentStatus
	{
		Open = 1,
		Closed = 2,
		Pending = 3
	}
	
	public interface IIncident : IIncidentSummary
	{

		  int                         AuditID                                   { get; set; }
		  int                         AuditStatus                               { get; }
		  string                      AuditTitle                                { get; }
		  bool                        LastFindingClosed                         { get; }
		  IEquipmentItemSummarysList  EquipmentItems                            { get; }
	}
}
