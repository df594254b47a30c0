// Stand-in for the host platform: a watch tells what it monitors, by the variable reference the online
// manager made it from; a device parameter's watch monitors no expression.
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef
    {
        /// <summary>The reference the watch was made from; null for a device parameter's watch.</summary>
        internal IVarRef VarRef { get; set; }

        public IMonitoringExpression GetMonitoringExpression() => VarRef == null ? null : new MonitoringExpression(VarRef);

        private sealed class MonitoringExpression : IMonitoringExpression
        {
            internal MonitoringExpression(IVarRef varRef)
            {
                VarRef = varRef;
            }

            public IVarRef VarRef { get; }
        }
    }
}
