/*
 * Keeps a per-project configuration that is serialized to XML, encrypted with AES and stored both
 * as a project auxiliary file entry and as a file beside the primary project. Constructing with a
 * handle validates the handle and calls Reload. When a stored entry exists, Reload decrypts and
 * deserializes it into a temporary instance, refreshes its target id and version from each device,
 * and copies its fields onto this one. When no entry exists, Reload builds those values from the
 * devices and calls Save. Save runs Export, encrypts the XML, writes both copies and keeps the
 * encrypted bytes for EncryptData.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.DeviceData;

    /// <summary>
    /// Class to handle SDC configuration file.
    /// </summary>
    [XmlRoot("MCFile")]
    [Serializable]
    public class SdcConfiguration
    {
        /// <summary>
        /// Instance returns and reuses this single cached object.
        /// </summary>
        private static SdcConfiguration instance = null;

        private static RijndaelManaged _rijndael;
        private static XmlSerializer _serializer;
        /// <summary>
        /// This is static and shared by every object. Each constructor call that takes a handle
        /// overwrites it, which redirects the Reload and Save of all existing instances to that
        /// project. The parameterless constructor used during deserialization leaves it unchanged.
        /// </summary>
        private static int _projectHandle;
        /// <summary>
        /// CopyFrom and the Applications setter replace this list object rather than editing it.
        /// </summary>
        private List<Application> _applications;
        private string _pathToApplication = string.Empty;
        private string _targetId;
        private string _version;
        private string _passwordFlashtoSD;
        private string _passwordSDtoFlash;
        private int _enableFlashtoSD;
        private int _enableSDtoFlash;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private byte[] _encryptData = new byte[0];

        private const string XmlConfigurationVersion = "0.0.0.2";
        private const string AuxiliaryFileName = "Nexto.mcf";
        /// <summary>
        /// Null or empty passwords are stored as this value, and the constructor starts both
        /// passwords with it.
        /// </summary>
        private const string NoPassword = "NOPSWD";

        /// <summary>
        /// XmlSerializer needs this constructor. It does not touch any project or device.
        /// </summary>
        public SdcConfiguration()
        {
            this._applications = new List<Application>();
            this._passwordFlashtoSD = NoPassword;
            this._passwordSDtoFlash = NoPassword;
        }

        public SdcConfiguration(int projectHandle)
            : this()
        {
            // An unknown handle throws here, before the static handle is changed.
            if (AP.Deps.Engine.Projects.GetProjectByHandle(projectHandle) == null)
            {
                throw new InvalidProjectHandleException(projectHandle);
            }

            _projectHandle = projectHandle;

            // Reload must run after the handle is set, because it reads and writes the entry of
            // _projectHandle.
            this.Reload();
        }

        [XmlElement("MCFileVersion")]
        public static string FileVersion
        {
            get
            {
                return XmlConfigurationVersion.Replace(".", string.Empty).Replace(" ", string.Empty);
            }

            // The setter discards the value, so the reported version always comes from
            // XmlConfigurationVersion.
            set
            {
            }
        }

        /// <summary>
        /// Dots and spaces are stripped both on set and on get, so "1.2 3" becomes "123". Both
        /// accessors call Replace first, so a null value or a null field throws
        /// NullReferenceException. Reload sets the field to an empty string when no device supplies
        /// one.
        /// </summary>
        public string TargetId
        {
            get
            {
                return this._targetId.Replace(".", string.Empty).Replace(" ", string.Empty) ?? string.Empty;
            }

            set
            {
                this._targetId = value.Replace(".", string.Empty).Replace(" ", string.Empty);
            }
        }

        /// <summary>
        /// This holds the hexadecimal version string that Reload builds, and it strips dots and
        /// spaces the same way as TargetId.
        /// </summary>
        public string TargetVersion
        {
            get
            {
                return this._version.Replace(".", string.Empty).Replace(" ", string.Empty) ?? string.Empty;
            }

            set
            {
                this._version = value.Replace(".", string.Empty).Replace(" ", string.Empty);
            }
        }

        public string PasswordProjectFlashtoSD
        {
            get
            {
                return this._passwordFlashtoSD ?? string.Empty;
            }

            set
            {
                // Mapping null or empty to NoPassword means a password that has been set is never
                // empty.
                this._passwordFlashtoSD = string.IsNullOrEmpty(value) ? NoPassword : value;
            }
        }

        public string PasswordProjectSDtoFlash
        {
            get
            {
                return this._passwordSDtoFlash ?? string.Empty;
            }

            set
            {
                this._passwordSDtoFlash = string.IsNullOrEmpty(value) ? NoPassword : value;
            }
        }

        /// <summary>
        /// The value is stored as given, with no range check.
        /// </summary>
        public int ProjectFlashtoSD
        {
            get
            {
                return this._enableFlashtoSD;
            }

            set
            {
                this._enableFlashtoSD = value;
            }
        }

        public int ProjectSDtoFlash
        {
            get
            {
                return this._enableSDtoFlash;
            }

            set
            {
                this._enableSDtoFlash = value;
            }
        }

        /// <summary>
        /// SetupToAppication reads the file at this path to compute the application CRC.
        /// </summary>
        public string PathToApplication
        {
            get
            {
                return this._pathToApplication;
            }

            set
            {
                this._pathToApplication = value;
            }
        }

        /// <summary>
        /// Gets number of applications.
        /// </summary>
        public int NumberOfApplications
        {
            get { return this._applications.Count; }
        }

        /// <summary>
        /// The getter returns a new array, so editing that array leaves the list unchanged. The
        /// setter, which XmlSerializer uses on load, copies into a new list, and a null value makes
        /// the List constructor throw ArgumentNullException.
        /// </summary>
        [XmlArray]
        public Application[] Applications
        {
            get
            {
                return this._applications.ToArray();
            }

            set
            {
                this._applications = new List<Application>(value);
            }
        }

        /// <summary>
        /// Get XML Serializer.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                // The serializer is created on first use and then reused by Export and Reload.
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(SdcConfiguration));
                }

                return _serializer;
            }
        }

        /// <summary>
        /// Gets the rijndael.
        /// </summary>
        private static RijndaelManaged Rijndael
        {
            get
            {
                // The cipher is built once and reused, and each call creates its own transform.
                // With a fixed key and IV in CBC mode, the same XML always encrypts to the same
                // bytes.
                if (_rijndael == null)
                {
                    // AES-128 Secret Key
                    byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                    // AES-128 Initialization Vector (have to same with AES-128 Secret Key length)
                    byte[] vector = { 0xCD, 0xCE, 0x84, 0xA0, 0x94, 0xD3, 0xF0, 0xFF, 0xB1, 0x86, 0xFE, 0x35, 0x63, 0x29, 0xAF, 0xED };

                    // Zero padding extends the input to a multiple of 16 bytes, so 100 bytes of
                    // XML become 112 encrypted bytes. Decryption does not remove these zero bytes,
                    // so they remain at the end of the decrypted output.
                    _rijndael = new RijndaelManaged
                    {
                        Mode = CipherMode.CBC,
                        KeySize = 128,
                        Key = key,
                        IV = vector,
                        BlockSize = 128,
                        Padding = PaddingMode.Zeros
                    };
                }

                return _rijndael;
            }
        }

        /// <summary>
        /// Encrypt Array of Bytes using AES 128 bits.
        /// </summary>
        /// <param name="data">Array of bytes to be encrypted.</param>
        public static byte[] EncryptAES(byte[] data)
        {
            using (MemoryStream outputStream = new MemoryStream())
            {
                using (CryptoStream encryptor = new CryptoStream(outputStream, Rijndael.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    encryptor.Write(data, 0, data.Length);
                    // FlushFinalBlock pads and writes the last block. Without it, ToArray, which
                    // is read before the CryptoStream is disposed, would miss the final block.
                    encryptor.FlushFinalBlock();
                    return outputStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypt Array of Bytes using AES 128 bits.
        /// </summary>
        /// <param name="data">Array of bytes to be decrypted.</param>
        public static byte[] DecryptAES(byte[] data)
        {
            // The input length must be a multiple of 16 bytes, or decryption throws a
            // CryptographicException.
            using (CryptoStream decryptor = new CryptoStream(new MemoryStream(data), Rijndael.CreateDecryptor(), CryptoStreamMode.Read))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    int read;
                    byte[] buffer = new byte[8096];
                    // Chunks of 8096 bytes are copied until Read returns 0, which marks the end of
                    // the decrypted data.
                    while ((read = decryptor.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        outputStream.Write(buffer, 0, read);
                    }

                    return outputStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Create new instance of SdcConfiguration.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        /// <returns>New instance.</returns>
        public static SdcConfiguration Instance(int projectHandle)
        {
            // The object is reused only when the handle equals the static one. Instance(5), then
            // Instance(7), then Instance(5) builds three separate objects, because only the last
            // one is kept.
            if (instance == null || _projectHandle != projectHandle)
            {
                instance = new SdcConfiguration(projectHandle);
            }

            return instance;
        }

        /// <summary>
        /// Setup application to use;.
        /// </summary>
        /// <param name="activeApplication">Guid of the active application.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "TODO: Fix and remove this when possible.")]
        public void SetupToAppication(Guid activeApplication)
        {
            string pathApp = this.PathToApplication;

            if (File.Exists(pathApp))
            {
                // The whole file is read, but only its first 8 bytes are used.
                var byteArray = File.ReadAllBytes(pathApp);

                // The 8 bytes become 16 lowercase hex digits, so bytes 1A 2B and so on give
                // "1a2b…". A file shorter than 8 bytes makes BitConverter throw here, outside the
                // try, so the exception reaches the caller.
                string crcAppBoot = BitConverter.ToString(byteArray, 0, 8).Replace("-", string.Empty).ToLowerInvariant();

                // The primary project is used here rather than _projectHandle.
                IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    IMetaObjectStub startPrgStub = AP.Deps.ObjectMgr.GetMetaObjectStub(primaryProject.Handle, activeApplication);

                    // Exceptions from the stub lookup, the list update or Save are caught and
                    // discarded, so callers get no indication of failure.
                    try
                    {
                        if (string.IsNullOrEmpty(crcAppBoot))
                        {
                            crcAppBoot = "7567046f";
                        }

                        bool exist = false;
                        // A match needs both the name and the CRC. When one is found, nothing is
                        // changed or saved.
                        foreach (Application app in this._applications)
                        {
                            if (app.Name == startPrgStub.Name && app.CRC == crcAppBoot)
                            {
                                exist = true;
                            }
                        }

                        if (!exist)
                        {
                            // On a mismatch the list is reduced to this single entry and then
                            // saved.
                            this.ClearApplicationList();
                            this.AddAplication(startPrgStub.Name, crcAppBoot);
                            this.Save();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Add application to configuration list.
        /// </summary>
        /// <param name="name">Name of application.</param>
        /// <param name="crc">CRC of application.</param>
        public void AddAplication(string name, string crc)
        {
            // Duplicates are not checked, so adding the same pair twice creates two entries.
            Application app = new Application();
            app.Name = name;
            app.CRC = crc;

            this._applications.Add(app);
        }

        /// <summary>
        /// Clear application list.
        /// </summary>
        public void ClearApplicationList()
        {
            this._applications.Clear();
        }

        /// <summary>
        /// Load configuration data.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA3075:InsecureDTDProcessing", Justification = "TODO: Fix and remove this when possible.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA5369:UseXMLReaderForDeserialize", Justification = "TODO: Fix and remove this when possible.")]
        public void Reload()
        {
            // Check if auxiliary file is enabled.
            if (AP.Deps.ObjectMgr.ExistsAuxiliaryFileEntry(_projectHandle, AuxiliaryFileName))
            {
                // Get auxiliary contents.
                using (MemoryStream buffer = new MemoryStream())
                {
                    // The stored, still-encrypted bytes are copied into buffer, which is then
                    // decrypted below.
                    AP.Deps.ObjectMgr.GetAuxiliaryFileEntry(_projectHandle, AuxiliaryFileName, buffer);
                    try
                    {
                        // Create memory stream to deseriaze content.
                        using (MemoryStream stream = new MemoryStream(DecryptAES(buffer.ToArray())))
                        {
                            // Reset stream position before deserializing (fix - invalid XML error).
                            stream.Seek(0, SeekOrigin.Begin);

                            // Deserialize content in memory onto current instance.
                            SdcConfiguration cfg = Serializer.Deserialize(stream) as SdcConfiguration;
                            // The id and version are refreshed from the current device identity.
                            // When there are several configurations, the last one wins.
                            foreach (Configuration device in Configuration.GetAvailableConfigurations(_projectHandle))
                            {
                                IDeviceIdentification devIdent = ((IDeviceObject5)device.Target.DeviceObject).DeviceIdentificationNoSimulation;
                                if (cfg._targetId != devIdent.Id.Replace(".", string.Empty).Replace(" ", string.Empty))
                                {
                                    cfg._targetId = devIdent.Id.Replace(".", string.Empty).Replace(" ", string.Empty);
                                }

                                // SDC target version
                                string[] tmp = devIdent.Version.Split('.');
                                string sdcVersion = string.Empty;
                                foreach (string item in tmp)
                                {
                                    int y = 0;
                                    if (!int.TryParse(item, out y))
                                    {
                                        y = 0;
                                    }

                                    sdcVersion += y.ToString("X2", CultureInfo.InvariantCulture);
                                }

                                if (cfg._version != sdcVersion)
                                {
                                    cfg._version = sdcVersion;
                                }
                            }

                            // All stored fields are copied, including taking over cfg's list
                            // object.
                            this.CopyFrom(cfg);
                        }

                        // After a successful load nothing is saved, so the refreshed id and
                        // version reach storage only on a later Save.
                        return;
                    }
                    catch
                    {
                        return;
                    }
                }
            }

            // When no entry exists, the values come straight from the devices, using the same
            // conversion as above.
            foreach (Configuration device in Configuration.GetAvailableConfigurations(_projectHandle))
            {
                IDeviceIdentification devIdent = ((IDeviceObject5)device.Target.DeviceObject).DeviceIdentificationNoSimulation;
                this._targetId = devIdent.Id.Replace(".", string.Empty).Replace(" ", string.Empty);
                string[] tmp = devIdent.Version.Split('.');
                string sdcVersion = string.Empty;
                foreach (string item in tmp)
                {
                    int y = 0;
                    if (!int.TryParse(item, out y))
                    {
                        y = 0;
                    }

                    sdcVersion += y.ToString("X2", CultureInfo.InvariantCulture);
                }

                this._version = sdcVersion;
            }

            // Without any configurations the fields stay null, so they are set to empty strings
            // here, which the TargetId and TargetVersion getters need.
            this._targetId = this._targetId == null ? string.Empty : this._targetId;
            this._version = this._version == null ? string.Empty : this._version;
            // Saving creates the entry, so the next Reload takes the decrypting path.
            this.Save();
        }

        /// <summary>
        /// Save configuration.
        /// </summary>
        public void Save()
        {
            // The XML is encoded as UTF-8 and encrypted before it is stored in the project.
            using (MemoryStream buffer = new MemoryStream(EncryptAES(Encoding.UTF8.GetBytes(this.Export()))))
            {
                AP.Deps.ObjectMgr.PutAuxiliaryFileEntry(_projectHandle, AuxiliaryFileName, buffer);

                this._encryptData = EncryptAES(Encoding.UTF8.GetBytes(this.Export()));

                // The file goes next to the primary project's file, not next to _projectHandle's
                // project. A null PrimaryProject makes this throw.
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(AP.Deps.Engine.Projects.PrimaryProject.Path), AuxiliaryFileName), this._encryptData);
            }
        }

        /// <summary>
        /// Export current instance to an XML string.
        /// </summary>
        /// <returns>Serialized instance.</returns>
        public string Export()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the default xsi and xsd
                // declarations off the root element.
                ns.Add(string.Empty, string.Empty);
                Serializer.Serialize(stream, this, ns);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Get encryption array bytes.
        /// </summary>
        /// <returns>Encryption array.</returns>
        public byte[] EncryptData()
        {
            // This returns the field itself, so a caller that changes the array changes the stored
            // data too.
            return this._encryptData;
        }

        /// <summary>
        /// Import properties from another configuration.
        /// </summary>
        /// <param name="config">Configuration source for importing properties.</param>
        private void CopyFrom(SdcConfiguration config)
        {
            // The list is shared by reference with config, not copied.
            this._targetId = config._targetId;
            this._version = config._version;
            this._enableFlashtoSD = config._enableFlashtoSD;
            this._enableSDtoFlash = config._enableSDtoFlash;
            this._pathToApplication = config._pathToApplication;
            this._passwordFlashtoSD = config._passwordFlashtoSD;
            this._passwordSDtoFlash = config._passwordSDtoFlash;
            this._applications = config._applications;
        }

        /// <summary>
        /// Each entry is serialized as an element with a CRC attribute and the name as its text
        /// content.
        /// </summary>
        [Serializable]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "TODO: Fix and remove this when possible.")]
        public class Application
        {
            private string crc;
            private string name;

            [XmlAttribute]
            public string CRC
            {
                get
                {
                    return this.crc;
                }

                set
                {
                    this.crc = value;
                }
            }

            [XmlText]
            public string Name
            {
                get
                {
                    return this.name;
                }

                set
                {
                    this.name = value;
                }
            }
        }
    }
}
