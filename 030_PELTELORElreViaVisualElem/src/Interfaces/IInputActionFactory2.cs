using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.ProjectCompare;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>When an element's input runs its actions.</summary>
    public enum InputActionCondition
    {
        Down,
        Up,
        Move,
        OnChanged,
        Register
    }

    public interface IInputActionFactory2 : IInputActionFactory
    {
        /// <summary>Whether the action may run on the condition of the element's event.</summary>
        bool IsAvailable(IVisualElem elem, InputActionCondition condition, string stEvent);
    }

    /// <summary>Creates input actions of one class, configured through its properties.</summary>
    public interface IInputActionCreator
    {
        Type GetActionType();
    }

    /// <summary>Creates change-visualisation input actions.</summary>
    public interface IChangeVisuInputActionCreator : IInputActionCreator
    {
        ChangeType Type { get; set; }

        string Assign { get; set; }

        string AssignExpression { get; set; }
    }

    /// <summary>A factory that gives the project compare the nodes of an action's settings.</summary>
    public interface IInputActionFactoryProvidingDiffGeneric
    {
        IEnumerable<IDiffGenericNode> ProvideDiffNodes(IDiffGenericContentProviderBase provider, IDiffGenericSnippetContext ctx, IInputAction action);
    }
}
