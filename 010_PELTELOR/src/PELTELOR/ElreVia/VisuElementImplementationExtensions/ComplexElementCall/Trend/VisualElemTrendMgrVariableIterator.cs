using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace.Iterator;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.ComplexElementCall.Trend
{
    /// <summary>
    /// The visual element trend manager parameter variable iterator.
    /// </summary>
    internal class VisualElemTrendMgrVariableIterator : ITraceMgrVariableIterator
    {
        /// <summary>
        /// May be null; GetCount then throws, so callers check HasVariables first.
        /// </summary>
        private ITraceMgrVariable[] _variables = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElemTrendMgrVariableIterator"/> class.
        /// </summary>
        /// <param name="variables">The variables.</param>
        internal VisualElemTrendMgrVariableIterator(ITraceMgrVariable[] variables)
        {
            _variables = variables;
        }

        #region ITraceMgrVariableIterator Members

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <returns>The variable count.</returns>
        public int GetCount()
        {
            return _variables.Length;
        }

        /// <summary>
        /// Determines whether this instance has variables.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool HasVariables()
        {
            return _variables != null;
        }

        /// <summary>
        /// Gets the variable at the given index.
        /// </summary>
        /// <param name="iIndex">The index.</param>
        /// <returns>The wrapped variable.</returns>
        public global::PELTELOR.ElreVia.VisuInterfaceExtensions.Trace.ITraceMgrVariable GetVariable(int iIndex)
        {
            // Each call wraps the variable in a new object; no wrapper is cached.
            return new global::PELTELOR.ElreVia.VisuElementImplementationExtensions.Trend.TraceMgrVariable(_variables[iIndex]);
        }

        #endregion
    }     
}
