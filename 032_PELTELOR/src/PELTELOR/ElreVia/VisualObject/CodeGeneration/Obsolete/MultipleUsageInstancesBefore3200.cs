using PELTELOR.ElreVia.VisualElem;
using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    /// <summary>
    /// Class for handling the instances used for multiple (textual) text lists.
    /// </summary>
    /// <remarks>
    /// This version is for compiler versions before 3.2.0.0.
    /// </remarks>
    internal class MultipleUsageInstancesBefore3200 : MultipleUsageInstances_Textual
    {
        /// <summary>
        /// Constructor adding known variables
        /// </summary>
        /// <param name="list">Varlist</param>
        public MultipleUsageInstancesBefore3200(DynamicInstancesList_Base list)
            : base(list, null)
        { }

        /// <summary>
        /// Reuses an existing equivalent structure of the same type name before creating a new one,
        /// so equivalent type nodes share one instance.
        /// </summary>
        public override void AddInstanceIfNeeded(ITypeNode tn)
        {
            foreach (MultipleUsageStructure_Base mus in this[tn.Type.Name])
            {
                if (mus.IsEquivalentTo(tn))
                {
                    _typeNode2InstanceMap[tn] = mus;
                    return;
                }
            }

            // A new structure is registered only if it reports itself as used; otherwise the type
            // node stays unmapped.
            MultipleUsageInstances_Base.MultipleUsageStructure_Base lNew = CreateMultipleUsageStructure(tn, _namesProv.UniqueName);

            if (lNew.Used)
            {
                DoAddInstance(tn.Type.Name, lNew);
                _typeNode2InstanceMap[tn] = lNew;
            }
        }
    }
}
