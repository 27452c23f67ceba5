using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a Threat collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class ThreatCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<Threat> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
