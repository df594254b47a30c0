namespace PELTELOR.ElreVia.VisualElem
{
    public interface IInputActionFactory
    {
        string Name { get; }

        string Description { get; }

        string Category { get; }

        System.Drawing.Icon SmallIcon { get; }

        System.Drawing.Icon LargeIcon { get; }

        /// <summary>Whether the action may be configured for the element's event.</summary>
        bool IsAvailable(IVisualElem elem, string stEvent);

        /// <summary>The control the user configures an action of this kind in.</summary>
        System.Windows.Forms.Control CreateControl();

        IInputAction CreateInputAction();
    }
}
