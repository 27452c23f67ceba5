using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a Consequence collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class ConsequenceCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<Consequence> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
