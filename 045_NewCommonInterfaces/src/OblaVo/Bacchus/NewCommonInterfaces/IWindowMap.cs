namespace OblaVo.Bacchus.NewCommonInterfaces
{
    /// <summary>
    /// The windows a plug-in hands to IHost.RegisterWindows. No part of the repo reads one, so it
    /// declares no members yet.
    /// </summary>
    public interface IWindowMap
    {
    }
}
