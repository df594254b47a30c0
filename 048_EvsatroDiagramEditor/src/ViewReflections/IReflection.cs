/*
 * Lets a view reflection attach to a WinForms Control through Reflect and let go of it through
 * Release.
 */
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ViewReflections
{
    public interface IReflection
    {
        void Reflect(Control control);
        void Release();
    }
}
