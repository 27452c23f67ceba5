/*
 * Holds image bytes together with their file name, which are set as a pair or cleared.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public interface IImageProvider
    {
        byte[] ImageData { get;}
        string ImageFileName { get;}
        void ClearImageData();
        void SetImageData(string imageFileName, byte[] imageData);

    }


    /// <summary>
    /// No member is zero, so default(IdentityClientType) is not a named value.
    /// </summary>
    public enum IdentityClientType
    {
        AzureAD = 1,
        PingOne = 2,
        AAD = 3,
        Azure = 4,
        MicrosoftAzure = 5,
        Win = 6,
    }
}
