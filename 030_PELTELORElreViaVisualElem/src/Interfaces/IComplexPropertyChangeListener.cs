using System;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Follows a complex property of an element (a type node naming it by its ComplexPropertyChangeListener attribute):
    /// adapts the element's other members when the property changed, and does a replacement in the property's text.
    /// </summary>
    public interface IComplexPropertyChangeListener
    {
        /// <summary>Whether the view must show the element's members again.</summary>
        bool PropertyChanged(IVisualElemMemberProvider visualElemMemberProvider, Guid guidOwningObject, IPropertyViewNode propertyViewNode, ITypeNode typeNode, long lTypeNodeId, ITypeNodeTree typeNodeTree, ref object currentValue);

        void Replace(int nPositionOffset, int nLength, string stReplacement, IVisualElemMemberProvider visualElemMemberProvider, Guid guidOwningObject, ITypeNode typeNode, long lTypeNodeId, ITypeNodeTree typeNodeTree);
    }
}
