/*
 * Holds a department record: the inherited ID plus the parent department's ID.
 */
namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class DepartmentDTO : SecurityDTO
    {
        public int ParentID { get; set; }
        public DepartmentDTO()
        {
        }
    }
}
