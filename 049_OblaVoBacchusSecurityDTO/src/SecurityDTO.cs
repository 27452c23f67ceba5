/*
 * Abstract base that gives every DTO a settable ID and IsNew flag, which default to 0 and false.
 */
namespace OblaVo.Bacchus.Security.DTO
{
    public abstract class SecurityDTO : ISecurityDTO
    {
        #region Properties
        public int ID { get; set; }
        public bool IsNew { get ; set ; }
        #endregion
    }
}
