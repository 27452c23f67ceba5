namespace OblaVo.QueryBuilder {
    /// <summary>
    /// Sort order of a selected field. The First values put the field ahead of the other sorted
    /// fields. Asc, Ascend and First are the shorter names callers use for the same orders.
    /// </summary>
    public enum Order {
        None = 0,
        Ascending = 1,
        FirstAscending = 2,
        Asc = Ascending,
        Ascend = Ascending,
        First = FirstAscending
    }
}
