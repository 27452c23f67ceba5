/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    public class EquipmentFoldersList
    {
        public EquipmentFoldersList()
        { }

    }
}
