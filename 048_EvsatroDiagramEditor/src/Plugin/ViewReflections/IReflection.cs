using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Plugin.ViewReflections
{
    /// <summary>
    /// The interface must be implemented for each control,
    /// which has a view representation.
    /// </summary>
    public interface IReflection
    {
        /// <summary>
        /// Reflect attaches to a control, and Release lets go of it again.
        /// </summary>
        void Reflect(Control control);
        void Release();
    }
}
