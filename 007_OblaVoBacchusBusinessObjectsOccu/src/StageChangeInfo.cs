/*
 * Carries a stage's ID, its type ID and type description, and an insert-position stage ID that
 * defaults to -1.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  public class StageChangeInfo
  {
    public int StageID { get; set; }
    public int StageTypeID { get; set; }
    public string StageTypeDescription { get; set; }
    public int InsertStageID { get; set; } = -1;
  }
}
