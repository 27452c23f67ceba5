using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing {
    public class ServerConfigurationHelper {

        /// <summary>
        /// Fails fast with FileNotFound set when the file is absent, so callers can tell a missing
        /// file from a bad one.
        /// </summary>
        public static ServerLicenceConfiguration LoadLicenceConfiguration(string fileName, string passPhrase){
            if (!File.Exists(fileName)) {
                throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileNotFoundError) { FileNotFound = true};
            }

            try {
                // Tries AES first. On a crypto, serialization or format error it tries the
                // library's default decryption before giving up.
                var xmlString = Cryptography.DecryptFileToString<AesManaged>(fileName, passPhrase);
                
                var list = GetServerLicenceConfigurationFromXml(xmlString);

                return list;
            }
            catch (Exception e) {
                // Only these three errors lead to the second attempt. Access errors and other
                // errors are wrapped at once.
                if (e is CryptographicException || e is SerializationException || e is FormatException) {
                    try {
                        var xmlString = Cryptography.DecryptFileToString(fileName, passPhrase);
                        
                        var list = GetServerLicenceConfigurationFromXml(xmlString);

                        return list;
                    }
                    catch (Exception ex) {
                        if (ex is CryptographicException || ex is SerializationException || ex is FormatException) {
                            // Both decryption paths failed to give a readable configuration, so
                            // the file is reported as invalid.
                            throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileInvalidError, ex);
                        }
                        else if (ex is UnauthorizedAccessException) {
                            throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFilePermissionsError, ex);
                        }
                        else {
                            throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileUnknownError, ex);
                        }
                    }
                 }
                else if (e is UnauthorizedAccessException) {
                    throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFilePermissionsError, e);
                }
                else {
                    throw new LicenceAllocationFileLoadException(LicenceStrings.SLicenceAllocationLoadFileUnknownError, e);
                }
            }
        }
        private static ServerLicenceConfiguration GetServerLicenceConfigurationFromXml(string xmlString) {
            // Deserialized by data contract, so element names and order must match the DataMember
            // attributes.
            DataContractSerializer ser = new DataContractSerializer(typeof(ServerLicenceConfiguration));

            ServerLicenceConfiguration serverLicenceConfiguration;

            using (var strReader = new StringReader(xmlString))
            using (var xmlReader = XmlReader.Create(strReader)) 
                serverLicenceConfiguration = (ServerLicenceConfiguration)ser.ReadObject(xmlReader); 
            
            return serverLicenceConfiguration;
        }

        public static void SaveLicenceConfiguration(string filePath, ServerLicenceConfiguration licenceConfiguration, string passPhrase) {

            DataContractSerializer ser = new DataContractSerializer(typeof(ServerLicenceConfiguration));

            // The plain XML is written first, overwriting any existing file, and is then encrypted
            // in place. If encryption fails, the unencrypted file is left on disk.
            using (var fileStream = new FileStream(filePath, FileMode.Create))
                ser.WriteObject(fileStream, licenceConfiguration);
            
            OblaVo.Utilities.Cryptography.EncryptFile<AesManaged>(filePath, passPhrase);
            
        }
    }

    /// <summary>
    /// Bacchus servers licence configuation.
    /// Created Server-side, this object represents a single installation and is serialized for saving
    /// to an encrypted file that must be imported by clients to make use of this server.
    /// </summary>
    [DataContract(Name = "ServerConfiguration")]
    public class ServerLicenceConfiguration
    {
        /// <summary>
        /// Records global licence informaiton for the server and represents an aggregated view of various data asociated
        /// with this object
        /// </summary>
        [DataMember(Order = 0, Name = "LicenceDetails")]
        private LicenceDetails mLicenceDetails;

        /// <summary>
        /// Represents one database connection that has been setup in bacchus to be licenced by this server.
        /// </summary>
        [DataMember(Order = 1, Name = "Connections")]
        private List<DbLicenceAllocation> mDatabases = new List<DbLicenceAllocation>();

        /// <summary>
        /// Replaces the details wholesale. This does not affect HasChanged, which looks only at the
        /// connections.
        /// </summary>
        public void ImportLicenceDetails(LicenceDetails details) {
            this.mLicenceDetails = details;
        }

        /// <summary>
        /// Records global licence informaiton for the server and represents an aggregated view of various data asociated
        /// with this object
        /// </summary>
        public LicenceDetails LicenceDetails
        {
            get
            {
                return this.mLicenceDetails;
            }
        }
        /// <summary>
        /// Represents one database connection that has been setup in bacchus to be licenced by this server.
        /// </summary>
        public List<DbLicenceAllocation> Databases {
            get {
                return this.mDatabases;
            }
        }
        /// <summary>
        /// True to indicate that this instance has changed since
        /// launch or import from file.
        /// </summary>
        public bool HasChanged {
            // True if any connection reports a change. Licence details and adding or removing
            // connections are not tracked.
            get {
                foreach (var conLicAlloc in this.Databases) {
                    if (conLicAlloc.HasChanged) {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
