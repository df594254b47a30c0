/*
 * Factory the host uses to create the PID log view, taking the view's name and description from
 * the project resources.
 */
using System.Drawing;
using _3S.ElreVia.Core.Views;
using Veltebex.PIDControl.Properties;
using _3S.ElreVia.Core.Components;

namespace Veltebex.PIDControl.Logs
{
    // Resources here is Properties.Resources, not the namespace Veltebex.PIDControl.Resources.
    using Resources = Veltebex.PIDControl.Properties.Resources;

    [TypeGuid("{40bde1fc-9304-40bb-9839-3e692efcbe24}")]
    public class PIDLogViewFactory : IViewFactory
    {
        #region IViewFactory Members

        /// <summary>
        /// Returns a new PIDLogView on every call.
        /// </summary>
        public IView Create()
        {
            return new PIDLogView();
        }

        public string Description
        {
            get { return Resources.PIDLogView_Description; }
        }

        /// <summary>
        /// Both icons end up null, since LargeIcon returns SmallIcon.
        /// </summary>
        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        public string Name
        {
            get { return Resources.PIDLogView_Caption; }
        }

        public Icon SmallIcon
        {
            get { return null; }
        }

        #endregion
    }
}
