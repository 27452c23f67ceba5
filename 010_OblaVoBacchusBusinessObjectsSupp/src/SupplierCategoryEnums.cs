/*
 * Numbers supplier categories from 1; Unclassified is 1 in both enums.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers 
{
	public enum Category 
	{
		Unclassified = 1,
		ProfessionalServices,
		Stationery,
		Utilities,
		Training,
		Courier,
		Maintenance,
		OfficeEquipment
	}

	public enum SystemSupplierCategory
	{
		Unclassified = 1
	}
}
