using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a AssetRegister collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class AssetRegisterCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<AssetRegister> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
