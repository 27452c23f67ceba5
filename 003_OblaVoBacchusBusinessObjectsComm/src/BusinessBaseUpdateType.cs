namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public enum BusinessBaseUpdateType
    {
        /// <summary>
        /// The value order is Delete, Insert, Modify, from zero.
        /// </summary>
        Delete,
        Insert,
        Modify,

        // Other names the callers use for the same three kinds of update.
        DELETE = Delete,
        eDelete = Delete,
        SoftDelete = Delete,
        DeleteNoResetProperties = Delete,
        Remove = Delete,
        Detach = Delete,
        DeActivate = Delete,
        Retired = Delete,
        None = Delete,
        NONE = Delete,
        NA = Delete,
        Unknown = Delete,
        NoUpdate = Delete,
        Dataset = Delete,
        Render = Delete,
        Read = Delete,
        Retrieve = Delete,
        Select = Delete,
        Fetch = Delete,
        System = Delete,
        INSERT = Insert,
        ADD = Insert,
        Add = Insert,
        Create = Insert,
        New = Insert,
        DBInsert = Insert,
        InsertChild = Insert,
        InsertUpdate = Insert,
        UniversalUpdate = Insert,
        MODIFY = Modify,
        UPDATE = Modify,
        Update = Modify,
        Updated = Modify,
        eUpdate = Modify,
        DBUpdate = Modify,
        Edit = Modify,
        SelfUpdate = Modify,
        UpdateVersion = Modify,
        UpdateNewCopy = Modify,
        NewVersion = Modify
    }
}
