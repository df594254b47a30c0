// Stand-in for the host platform: the parameters of the I/O configuration that a located address (%...) names.
namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    public interface IParamHelper
    {
        /// <summary>Whether the text is a located address, which may name a parameter.</summary>
        bool IsParamLoc(string stVariable);

        IParamInfo GetParamInfo(string stVariable);

        /// <summary>The name a located address is shown under (the parameter's, where it names one).</summary>
        string VisibleName(string stVariable, bool bWithDevice);
    }
}
