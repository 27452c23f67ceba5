using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a RiskControl collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class RiskControlCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<RiskControl> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
