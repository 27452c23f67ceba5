/*
 * Read-only view of a list entry: name, path, parent ID, visibility, hierarchy flag and version
 * bytes.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
    public interface IManagedList
    {
        bool IsHierarchical { get; }
        string Name { get; }
        string CalculatedPath { get; }
        int ParentId { get; }
        bool IsVisible { get; }
        byte[] Version { get; }
    }
}
