/*
 * Reads and writes an array setting stored as the string value of one basic leaf inside a complex
 * input of a visualization element. The constructor fixes which complex input to use (by position)
 * and which leaf (by CRC id). Each get or set walks the element's description tree again to find
 * that leaf, so nothing is cached between calls. When the input, the tree or the leaf is missing,
 * a get gives null and a set changes nothing.
 */
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// Written from its callers: an array configured in a leaf of one of the element's complex
    /// inputs; the leaf is found again by the complex input's index and the node's CRC id.
    /// </summary>
    internal sealed class ComplexInputArrayConfigurationEntry : AbstractArrayConfigurationEntry, IArrayConfigurationEntry
    {
        /// <summary>
        /// Position in the element's InputConfiguration.ComplexInputs array; a position at or past
        /// the array's length finds no leaf.
        /// </summary>
        private int _iIndexComplexInput;
        private long _lCRCIdNumber;

        internal ComplexInputArrayConfigurationEntry(ArrayInformation arrayInfo, int iIndexComplexInput, long lCRCIdNumber)
            : base(arrayInfo)
        {
            _iIndexComplexInput = iIndexComplexInput;
            _lCRCIdNumber = lCRCIdNumber;
        }

        /// <summary>The leaf of the complex input with the entry's CRC id, or null.</summary>
        private IBasicTypeNode FindTypeNode(IVisualElem elem)
        {
            IInputConfiguration iconfig = elem.InputConfiguration;
            IComplexInput[] complexInputs = iconfig != null ? iconfig.ComplexInputs : null;
            if (complexInputs == null || _iIndexComplexInput >= complexInputs.Length)
                return null;
            ITypeNodeTree tree = complexInputs[_iIndexComplexInput].DescriptionTree;
            if (tree == null || tree.TypeNodes == null)
                return null;
            // Roots are searched in order and the first leaf with a matching CRC id wins, so a
            // duplicate id later in the tree is never reached.
            foreach (ITypeNode node in tree.TypeNodes)
            {
                IBasicTypeNode found = FindTypeNode(node);
                if (found != null)
                    return found;
            }
            return null;
        }

        private IBasicTypeNode FindTypeNode(ITypeNode node)
        {
            IBasicTypeNode basicNode = node as IBasicTypeNode;
            // A basic node ends the search down this branch: its children are not visited, and it
            // matches only by its CRC id.
            if (basicNode != null)
                return node.CRCIdNumber == _lCRCIdNumber ? basicNode : null;
            for (int i = 0; i < node.ChildCount; ++i)
            {
                IBasicTypeNode found = FindTypeNode(node.GetChild(i));
                if (found != null)
                    return found;
            }
            return null;
        }

        public override string GetConfigurationEntry(IVisualElem5 elem)
        {
            IBasicTypeNode node = FindTypeNode(elem);
            // A leaf whose value is not a string reads as null, just as a missing leaf does.
            return node != null ? node.Value as string : null;
        }

        public override void SetConfigurationEntry(IVisualElem5 elem, string stValue)
        {
            IBasicTypeNode node = FindTypeNode(elem);
            if (node != null)
            {
                node.Value = stValue;
            }
        }

        public override object Clone()
        {
            // The copy gets the same array information and lookup keys and carries over the
            // pending new and old values.
            return new ComplexInputArrayConfigurationEntry(this._arrayInfo, this._iIndexComplexInput, this._lCRCIdNumber)
            {
                NewValue = this.NewValue,
                OldValue = this.OldValue
            };
        }
    }
}
