// Stand-in for the host platform: the contracts a device-scan plug-in implements for the host's scan dialog.
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceScan
{
    public interface IDeviceScannerFactory
    {
        bool Enabled(int iDeviceType, out bool bMatch);
        bool GetMatch(int iDeviceType);
        List<Control> GetAdditionalControls(int iDeviceType);
        List<DeviceScanAdditionalParameters> GetAdditionalParameters(int iDeviceType);
        bool CheckInput(DeviceScanAdditionalParameters Additionalparams, string stData);
        byte[] ConvertParameterToData(int iDeviceType, DeviceScanAdditionalParameters param, ref bool bUseDefaultConverter);
        string ConvertStringFromParameter(int iDeviceType, long lParameterID, IServiceTagReader str, ref bool bUseDefaultConverter);
        void DeviceSelectChanged(List<DeviceScanAdditionalParameters> paramlist);
        bool FilterData(List<DeviceScanAdditionalParameters> paramlist);
        IDeviceDescriptionConverterFactory GetConverter();
        string GetDeviceType(int iDeviceType, int iVendorID, int iProductID, int iRevision, List<DeviceScanAdditionalParameters> paramlist);
        bool IdentifyButtonAvailable(int iDeviceType);
        bool IdentifyButtonClicked(List<DeviceScanAdditionalParameters> paramlist, IDeviceDescription devdesc);
        bool NominateButtonAvailable(int iDeviceType);
        bool NominateButtonClicked(List<DeviceScanAdditionalParameters> paramlist, IDeviceDescription devdesc);
        bool SaveData(List<DeviceScanAdditionalParameters> paramlist, IDeviceObject device, IDeviceObject rootdevice);
        void UploadButtonClicked(List<DeviceScanAdditionalParameters> paramlist, IDeviceDescription devdesc);
        bool UploadDeviceDescriptionAvailable(int iDeviceType);
    }

    public interface IDeviceScannerFactory2 : IDeviceScannerFactory
    {
        string GetImportName(ScannerDeviceItem scannerDeviceItem);
    }

    public interface IDeviceScannerTree
    {
        List<IScannedDevice> ScanDevicesToTree(List<IScannedDevice> scannedDevices);
    }
}
