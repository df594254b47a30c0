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
    }

    /// <summary>Creates input actions of one class, configured through its properties.</summary>
    public interface IInputActionCreator
    {
        /// <summary>The class of the actions it creates.</summary>
        System.Type GetActionType();
    }

    /// <summary>Creates change-visualisation input actions.</summary>
    public interface IChangeVisuInputActionCreator : IInputActionCreator
    {
    }

    /// <summary>A factory that gives the project compare the nodes of an action's settings.</summary>
    public interface IInputActionFactoryProvidingDiffGeneric
    {
    }
}
