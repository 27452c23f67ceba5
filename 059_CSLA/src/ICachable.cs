namespace CSLA
{
  /// <summary>
  /// A business object the client cache keeps one copy of: a newer copy is applied to the
  /// cached one, and the cached one can fetch itself again.
  /// </summary>
  public interface ICachable
  {
    void ApplyValues(BusinessBase obj);
    BusinessBase Refresh();
  }

  /// <summary>
  /// A read-only list the reference list cache keeps: a newly fetched list either replaces or is
  /// merged into the cached one.
  /// </summary>
  public interface ICachedList
  {
    void ReplaceList(ReadOnlyCollectionBase list);
    void MergeList(ReadOnlyCollectionBase list);
  }
}
