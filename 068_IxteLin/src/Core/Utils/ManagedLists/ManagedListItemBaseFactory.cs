using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Core.Utils.ManagedLists
{
    /// <summary>
    /// Responsible for creating instances of BusinessObjects.Common.Managed_ListItemBase objects.
    /// </summary>
    public class ManagedListItemBaseFactory
    {
        /// <summary>
        /// Create an instance of the business object.
        /// </summary>
        /// <param name="listType">Defines which type of business object will be created.</param>
        /// <returns>A new instance of the supplied business object type.</returns>
        public static ManagedListItemBase Create(ManagedListItemType listType)
        {
            // Each supported type maps to its business object's own New factory. A new
            // ManagedListItemType needs a case here, or it reaches the fault below.
            switch (listType)
            {
                case ManagedListItemType.WorkOrderNumber:
                    return WorkOrderNumber.NewWorkOrderNumber();
                case ManagedListItemType.CustomerReference:
                    return CustomerReference.NewCustomerReference();
                case ManagedListItemType.StandardItem:
                    return StandardItem.NewStandardItem();
                case ManagedListItemType.ProductService:
                    return ProductService.NewProductService();
                case ManagedListItemType.IncidentUserDefinedField2:
                    return IncidentUserDefinedField2.NewIncidentUserDefinedField2();                       
                default:
                    Global.Throw(string.Format("Requested ManagedListItemType '{0}' is not supported.", listType), ServiceFaultCode.CannotAccessDataInService);
                    // The compiler needs a return after Global.Throw; null comes back only if that
                    // call returns instead of throwing.
                    return null;
            }
        }
    }
}
