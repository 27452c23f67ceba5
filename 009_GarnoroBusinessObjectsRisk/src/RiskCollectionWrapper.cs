using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a Risk collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class RiskCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<Risk> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
