/*
 * Requires only an int ID, which SecurityPoco's public ID property supplies to every subclass.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public interface ISecurableRecord
    {
        int ID { get; set; }
    }
}
