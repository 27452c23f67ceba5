namespace OblaVo.Bacchus.NewCommonInterfaces
{
    /// <summary>
    /// The tiles a plug-in hands to IHost.RegisterTiles. No part of the repo reads one, so it
    /// declares no members yet.
    /// </summary>
    public interface ITileMap
    {
    }
}
