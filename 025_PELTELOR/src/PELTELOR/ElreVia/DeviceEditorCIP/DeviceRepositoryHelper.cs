/*
 * Imports a device description file through a converter from the environment's EDS converter
 * factory. Each description the converter yields is then added to the first source of the device
 * repository. Failing to create the converter or to import the file shows an error message and
 * returns false. A failure for a single description is ignored, and the method still returns true.
 */
using System;
using _3S.ElreVia.Utilities;
using System.IO;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP
{
    public static class DeviceRepositoryHelper
    {
        public static bool InstallDevice(string stFileName)
        {
            IDeviceDescriptionConverter converter = null;
            bool bOk = false;

            try
            {
                converter = APEnvironment.CreateEdsDeviceDescriptionConverterFactory().Create();
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(string.Format("Could not create the device description converter '{0}': {1}", APEnvironment.EdsDeviceDescriptionConverterFactoryTypeGuid, ex.Message), "DeviceDescriptionConverterError");
                return false;
            }

            bOk = false;
            try
            {
                using (AuthFileStream stream = AuthFile.OpenRead(stFileName))
                {
                    // The file stream is closed by the using block before any description is read
                    // back from the converter.
                    bOk = converter.Import(stream, stFileName);
                }

                if (!bOk)
                {
                    APEnvironment.MessageService.Error(string.Format("Could not import device file '{0}'", stFileName), "ImportError");
                    return false;
                }
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(string.Format("Could not import device file '{0}': {1}", stFileName, ex.Message), "ImportError");
                return false;
            }


            for (int i = 0; i < converter.DeviceDescriptionCount; i++)
            {
                try
                {
                    MemoryStream stream = new MemoryStream();
                    converter.GetDeviceDescription(i, stream);
                    // Rewinds the stream so that ImportDevice reads the description from its start
                    // rather than from where writing stopped.
                    stream.Position = 0;
                    
                    string stFolder = Path.GetDirectoryName(stFileName);

                    // Sources[0] needs at least one repository source; any exception here is
                    // swallowed like other per-description failures.
                    APEnvironment.DeviceRepository.ImportDevice(stream, APEnvironment.DeviceRepository.Sources[0], stFolder);
                }
                catch
                {
                }
            }

            // Returns true once the file has been imported, even if no description reached the
            // repository.
            return true;
        }
    }
}
