/*
 * Conversion outcomes without explicit values, so Successful is zero, the default.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents.ConversionHelpers
{
    public enum ConversionResult
    {
        Successful,
        FormatNotSupported,
        ConversionFailed
    }
}
