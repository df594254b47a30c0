using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElement;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Base of the constraint checkers: finds the target constraints among the target providers and
    /// gives the source position of an element's type node for a message.
    /// </summary>
    internal abstract class BaseConstraintChecker : IVisualConstraintChecker
    {
        public abstract void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler);

        public abstract bool CheckOnlyElement();

        public abstract void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID);

        /// <summary>The first of the target providers that tells the target's constraints, or null.</summary>
        internal static IAvailableTargetConstraintsProvider7 FindTargetConstraintProvider(IAvailableTargetProvider[] targetProviders)
        {
            if (targetProviders != null)
            {
                foreach (IAvailableTargetProvider provider in targetProviders)
                {
                    IAvailableTargetConstraintsProvider7 constraintsProvider = provider as IAvailableTargetConstraintsProvider7;
                    if (constraintsProvider != null)
                        return constraintsProvider;
                }
            }
            return null;
        }

        /// <summary>The position of the element, and of the type node if one is given, in the visualization's generated code.</summary>
        protected long GetSourcePosition(int iElemIndexOrID, ITypeNode node)
        {
            VisualElemIndexOrID elemIndexOrID = new VisualElemIndexOrID();
            elemIndexOrID._iElemIndexOrID = iElemIndexOrID;
            VisualSourcePosition sourcePosition = VisualSourcePosition.GetCompilePositionForElement(elemIndexOrID);
            sourcePosition.AnyGeneratedMethod = true;
            if (node != null)
                sourcePosition.SetTypeNodeId(node.IdNumber);
            return sourcePosition.Position;
        }
    }
}
