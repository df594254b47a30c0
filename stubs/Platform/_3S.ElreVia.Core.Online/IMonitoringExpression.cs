// Stand-in for the host platform: what a watch monitors, by the variable reference it was made from.
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public interface IMonitoringExpression
    {
        IVarRef VarRef { get; }
    }
}
