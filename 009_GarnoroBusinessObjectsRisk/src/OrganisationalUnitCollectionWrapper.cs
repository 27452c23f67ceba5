using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// JSON envelope of a OrganisationalUnit collection response, filled by the JavaScriptSerializer.
    /// </summary>
    public sealed class OrganisationalUnitCollectionWrapper : IApiJsonCollectionWrapper
    {
        public List<OrganisationalUnit> Results { get; set; }

        IEnumerable<IApiJsonObject> IApiJsonCollectionWrapper.Results
        {
            get { return Results; }
        }
    }
}
