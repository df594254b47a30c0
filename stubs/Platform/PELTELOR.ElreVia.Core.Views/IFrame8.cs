// Stand-in for the host platform: the frame version that tells when another view becomes the active one.
using System;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IFrame8 : IFrame
    {
        event EventHandler ActiveViewChanged;

        /// <summary>Tells the listeners of ActiveViewChanged (a view that changed what it shows as active).</summary>
        void RaiseActiveViewChanged();
    }
}
