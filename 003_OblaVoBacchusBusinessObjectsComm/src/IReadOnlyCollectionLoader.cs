/*
 * Exposes the Type associated with a read-only collection loader.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public interface IReadOnlyCollectionLoader
    {
        Type LoaderType { get; }
    }
}
