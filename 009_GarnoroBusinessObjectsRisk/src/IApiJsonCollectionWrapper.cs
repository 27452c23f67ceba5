/*
 * Shape of a deserialised list response whose Results hold the returned items.
 */
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public interface IApiJsonCollectionWrapper
    {
        IEnumerable<IApiJsonObject> Results { get; }
    }
}
