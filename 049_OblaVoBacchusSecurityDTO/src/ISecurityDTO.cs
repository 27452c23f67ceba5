/*
 * Contract that every DTO here meets through SecurityDTO: a numeric ID and a new-record flag.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.DTO
{
    public interface ISecurityDTO
    {
        int ID { get; set;}            
        bool IsNew { get; set; }
    }
}
