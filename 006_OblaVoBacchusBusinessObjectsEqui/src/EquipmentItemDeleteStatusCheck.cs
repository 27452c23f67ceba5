using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemDeleteStatusCheck.
	/// </summary>
    [Serializable]
    public class EquipmentItemDeleteStatusCheck : BaseDeleteStatusCheck
	{
        #region Factory Methods

        /// <summary>
        /// Private Default Constructort
        /// </summary>
        private EquipmentItemDeleteStatusCheck() {}

        /// <summary>
        /// Get where used  object for the specified equipment item
        /// </summary>
        /// <param name="equipmentItem">Equipment Item used for retrieval.</param>
        /// <returns>A filled <see cref="EquipmentItemDeleteStatusCheck "/> object.</returns>
        public static EquipmentItemDeleteStatusCheck GetEquipmentItemDeleteStatusCheck(EquipmentItem equipmentItem)
        {
            // Delete checks are looked up by the item's ID, so the item passed in must not be
            // null.
            return Session2.Instance().GetObject(new DefaultCriteria(equipmentItem.ID, typeof(EquipmentItemDeleteStatusCheck))) as EquipmentItemDeleteStatusCheck;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// These procedure names are picked up by the base class; renaming a stored procedure means
        /// changing it here as well.
        /// </summary>
        protected override string ReferenceCheckSprocName { get { return "CountEquipmentItemReferences"; } }
        protected override string ManagedAttachmentCheckSprocName { get { return "SelectEquipmentItemLinkedAttachmentPaths"; } }

        /// <summary>
        /// The attachment procedure is expected to return this many result sets, and the base class
        /// reads them in that order.
        /// </summary>
        protected override int AttachmentResultSetCount { get { return 2; } }

        #endregion

	}
}
