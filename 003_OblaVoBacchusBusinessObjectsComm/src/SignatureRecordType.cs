/*
 * Record kinds for signatures. EquipmentItem is an alias that shares Asset's value, 4.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum SignatureRecordType
	{
		None = 0,
		CAPA = 1,
		Audit = 2,
		Document = 3,
		Asset = 4,
		Person = 5,
		TrainingEvent = 6,
		Incident = 7,
		EquipmentItem = Asset
	}
}
