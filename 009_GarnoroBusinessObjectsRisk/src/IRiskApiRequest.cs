/*
 * Because T is covariant, a request for Risk items can be used as an
 * IRiskApiRequest<IApiJsonObject>.
 */
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public interface IRiskApiRequest<out T>
        where T : IApiJsonObject
    {
        IEnumerable<T> GetCollection();
    }
}
