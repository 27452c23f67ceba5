/*
 * Links a deputy record, by its inherited ID, to the deputee's ID.
 */
namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class DeputyDTO : SecurityDTO
    {
        public int DeputeeID { get; set; }
    }
}
