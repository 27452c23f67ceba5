// Stands in for Aspose.Pdf's License: the real class loads a signed licence (file or embedded
// resource) and verifies it, lifting the evaluation limits. No licence is available here, so this
// stand-in accepts none: SetLicense always refuses.
using System;

namespace Aspose.Pdf
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException(string.Format("The licence '{0}' was not accepted: no Aspose.Pdf licence is available.", licenseName));
        }
    }
}
