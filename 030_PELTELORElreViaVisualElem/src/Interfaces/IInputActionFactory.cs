namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Creates the input actions of one kind (the input configuration offers one of each kind installed).</summary>
    public interface IInputActionFactory
    {
        /// <summary>The kind's name, as the input configuration lists it.</summary>
        string Name { get; }

        /// <summary>A new action of the kind, in its default settings.</summary>
        IInputAction CreateInputAction();

        /// <summary>A new control showing the settings of an action of the kind (IInputAction2's Load and Save).</summary>
        System.Windows.Forms.Control CreateControl();
    }
}
