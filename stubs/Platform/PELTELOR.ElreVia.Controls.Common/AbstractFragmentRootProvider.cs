// Stand-in for the host platform's controls library: the base of the UI Automation provider at the root of a
// control's fragments. It stands for the control's window (whose host provider gives its place on the screen) and
// has neither parent nor siblings.
using System;
using System.Windows;
using System.Windows.Automation.Provider;

namespace PELTELOR.ElreVia.Controls.Common
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public abstract class AbstractFragmentRootProvider : AbstractFragmentProvider, IRawElementProviderFragmentRoot
    {
        protected AbstractFragmentRootProvider()
            : base(null, null)
        {
        }

        /// <summary>The root of the fragments is this one.</summary>
        public override IRawElementProviderFragmentRoot FragmentRoot => this;

        /// <summary>The handle of the window the root stands for.</summary>
        protected abstract IntPtr GetWindowHandle();

        public abstract IRawElementProviderFragment ElementProviderFromPoint(double x, double y);

        /// <summary>The fragments take no focus of their own (see SetFocus), so the root keeps it.</summary>
        public virtual IRawElementProviderFragment GetFocus()
        {
            return null;
        }

        /// <summary>The window's host provider gives the root's place on the screen.</summary>
        public override Rect BoundingRectangle => Rect.Empty;

        /// <summary>The root takes its runtime id from the window's host provider.</summary>
        public override int[] GetRuntimeId()
        {
            return null;
        }

        public override IRawElementProviderSimple HostRawElementProvider => AutomationInteropProvider.HostProviderFromHandle(GetWindowHandle());

        protected override IRawElementProviderFragment GetNextSibling()
        {
            return null;
        }

        protected override IRawElementProviderFragment GetPreviousSibling()
        {
            return null;
        }
    }
}
