/*
 * Copies an incident equipment item's descriptive and identifying fields into a new EquipmentItem
 * contract in one object initializer; no children are translated and the source is not changed.
 */
using IxteLin.Contracts;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.BrokenRules;
using OblaVo.Bacchus.BusinessObjects.Core;
using System.Data.SqlClient;
using CSLA;

namespace IxteLin.Core.EntityTranslators
{
    public class EquipmentItemTranslator
    {
        /// <summary>
        /// bo must be non-null; ParentID and IsArchived are copied directly alongside the text
        /// fields.
        /// </summary>
        public static EquipmentItem ObjectToContract(IncidentEquipmentItem bo)
        {
            return new EquipmentItem()
            {
                Description = bo.Description,
                EquipmentItemTypeDescription = bo.EquipmentItemTypeDescription,
                FriendlyName = bo.FriendlyName,
                ID = bo.ID,
                Number = bo.Number,
                ParentID = bo.ParentID,
                SerialNumber = bo.SerialNumber,
                IsArchived = bo.IsArchived
            };
        }
    }
}
