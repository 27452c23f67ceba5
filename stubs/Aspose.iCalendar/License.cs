// Stands in for Aspose.iCalendar's License: the real class loads a signed licence (file or embedded
// resource) and verifies it, lifting the evaluation limits. No licence is available here, so this
// stand-in accepts none: SetLicense always refuses.
using System;

namespace Aspose.iCalendar
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException(string.Format("The licence '{0}' was not accepted: no Aspose.iCalendar licence is available.", licenseName));
        }
    }
}
