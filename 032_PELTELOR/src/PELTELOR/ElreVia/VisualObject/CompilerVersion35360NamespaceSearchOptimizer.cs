using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A scope around one run that produces language model (a visualisation's or the manager's):
    /// written from its callers, which open it around their code generation. From compiler 3.5.3.60
    /// on, the library information the namespace look-ups read is gathered once per outermost scope
    /// and dropped when it ends, so the run reads each library manager once and the next run sees
    /// what changed in between.
    /// </summary>
    internal sealed class CompilerVersion35360NamespaceSearchOptimizer : IDisposable
    {
        [ThreadStatic]
        private static int s_nDepth;

        private bool _bDisposed;

        public CompilerVersion35360NamespaceSearchOptimizer()
        {
            s_nDepth++;
        }

        public void Dispose()
        {
            if (_bDisposed)
            {
                return;
            }
            _bDisposed = true;
            s_nDepth--;
            if (s_nDepth == 0 && APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 3, 60))
            {
                ProjectHandleToNamespaceMapping.Singleton.CachedSearcher.LibInfoCache.Clear();
            }
        }
    }
}
