namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// An equipment item as its child lists see it: the ID they are fetched by.
	/// </summary>
	public interface IEquipmentItem
	{
		int ID { get; }
	}
}
