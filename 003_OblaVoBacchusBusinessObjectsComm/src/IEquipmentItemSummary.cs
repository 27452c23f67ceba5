/*
 * Summary view of an equipment item, built on IBacchusBusinessBase. Number, description and serial
 * number can be set, while the type description and archived flag are read-only.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IEquipmentItemSummary : IBacchusBusinessBase
	{
		  string                      EquipmentItemTypeDescription              { get; }
		  string                      Number                                    { get; set; }
		  string                      Description                               { get; set; }
		  string                      SerialNumber                              { get; set; }
		  bool                        IsArchived                                { get; }
	}
}
