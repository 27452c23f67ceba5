namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;

    using OblaVo.Utilities;

    /// <summary>
    /// Loads server configuration from a file
    /// </summary>
    public class ServerConfigurationLoader
    {
        /// <summary>
        /// the key for the data file. The product's key is not in the repository (a placeholder
        /// stood in its place), so no file is read: every one is refused as invalid.
        /// </summary>
        private static readonly String LicenceKey = null;

        /// <summary>
        /// Load the licence provider settings from a file into a serializable
        /// licence manager settings class
        /// </summary>
        /// <param name="fileName"> Filename to load data from</param>
        /// <returns>A ServerLicenceConfiguration describing the data</returns>
        public static ServerLicenceConfiguration LoadLicenceConfiguration(String fileName)
        {
            // ensure the file exists
            if (!File.Exists(fileName))
            {
                // File.Exists also returns false for a null or invalid path or one the caller may
                // not read, so these are reported as not found too. FileNotFound is set only here,
                // so callers can tell a missing file from other failures.
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileNotFoundError) { FileNotFound = true };
            }

            if (LicenceKey == null)
            {
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileInvalidError);
            }

            // read the data and deserialize it tooutput data
            try
            {
                DataContractSerializer deSerializer = new DataContractSerializer(typeof(ServerLicenceConfiguration));
                // The file must have been encrypted with this same key. A file deleted after the
                // existence check fails here and ends in the generic catch, without FileNotFound
                // set.
                String text = Cryptography.DecryptFileToString(fileName, LicenceKey);
                StringReader sr = new StringReader(text);
                XmlReader xr = XmlReader.Create(sr);
                // ReadObject throws SerializationException when the root element or contract does
                // not match ServerLicenceConfiguration, so such a file is reported as invalid.
                ServerLicenceConfiguration settings = (ServerLicenceConfiguration)deSerializer.ReadObject(xr);
                return settings;
            }
            catch (SerializationException ex)
            {
                // failed to deserialize the file properly, it is constructed incorrectly
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileInvalidError, ex);
            }
            catch (FormatException ex)
            {
                // failed to deserialize the file properly, it is constructed incorrectly
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileInvalidError, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                // failed to load because we don't got enough rights
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFilePermissionsError, ex);
            }
            catch (Exception ex)
            {
                // otherwise something unexpected went wrong
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileUnknownError, ex);
            }
        }
    }
}
