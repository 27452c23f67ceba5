namespace OblaVo.CSLAUtils.Session
{
    /// <summary>
    /// Static begin and end hooks called around each portal operation with a type name and a
    /// PortalOpType; both method bodies are empty.
    /// </summary>
    public static class PortalLogger
    {
        public static void BeginLogPortalCall(string objectName, PortalOpType opType)
        {
        }

        public static void EndLogPortalCall(string objectName, PortalOpType opType)
        {
        }
    }
}
