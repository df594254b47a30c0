using System.Xml.Linq;

namespace DeviceService.Services
{
    /// <summary>
    /// Reads the criteria of a device element (Type, Id, Version attributes).
    /// </summary>
    public interface ICreateMatchDeviceCriteria
    {
        MatchDeviceCriteria Execute(XElement deviceXml);
    }
}
