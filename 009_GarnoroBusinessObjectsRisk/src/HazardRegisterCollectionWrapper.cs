using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a HazardRegister collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class HazardRegisterCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<HazardRegister> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
