// Stand-in for the host platform: how the IEC text editor shows online values (the stand-in's editor shows none).
namespace PELTELOR.ElreVia.IECTextEditor
{
    public enum MonitoringMode
    {
        Off,
        Inline
    }
}
