namespace OblaVo.CSLAUtils.Session
{
    /// <summary>
    /// The kind of data portal call a session makes, as handed to the PortalLogger.
    /// </summary>
    public enum PortalOpType
    {
        Fetch,
        Create,
        Update,
        Page
    }
}
