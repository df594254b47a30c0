// Stand-in for the host platform: the SFC settings property of a POU: the library of the SFC
// support, whether only active transitions are calculated, and which implicit flags are declared
// and used.
namespace _3S.ElreVia.SFCObject
{
    public interface ISFCProperty2 : _3S.ElreVia.Core.Objects.IObjectProperty
    {
        string LibTitle { get; set; }

        string LibCompany { get; set; }

        string LibVersion { get; set; }

        string LibNamespace { get; set; }

        bool CalcActiveTransOnly { get; set; }

        bool UseDefaults { get; set; }

        ISFCPropertyFlagData GetFlagData(Flags flag);
    }

    public interface ISFCPropertyFlagData
    {
        bool Declare { get; set; }

        bool Use { get; set; }
    }

    /// <summary>The implicit flag variables of an SFC chart.</summary>
    public enum Flags
    {
        SFCInit,
        SFCReset,
        SFCPause,
        SFCError,
        SFCTrans,
        SFCCurrentStep,
        SFCTip,
        SFCTipMode,
        SFCErrorStep,
        SFCErrorPOU,
        SFCQuitError,
        SFCEnableLimit,
        SFCErrorAnalyzation,
        SFCErrorAnalyzationTable
    }
}
