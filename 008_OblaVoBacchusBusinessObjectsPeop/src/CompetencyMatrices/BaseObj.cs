/*
 * Supplies the integer ID that every row object filled by Fetch carries.
 */
namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices
{
    public class BaseObj
    {
        public int ID { get; set; }
    }
}
