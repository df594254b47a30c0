/*
 * View factory for the library browser that takes its caption, description and icons from
 * resources and builds LibraryBrowserWrapper views.
 */
using System.Drawing;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core;


using Resources = Evsatro.Resources;
using CodeBase.Guids;
using Evsatro.Utilities;
using Evsatro.DiagramEditor.Properties;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{31E0B495-7BA4-459C-A577-4BE60052EBF7}")]
    public class LibraryBrowserFactory : IViewFactory
    {
        #region Implementation of IViewFactory

        public string Name
        {
            get { return Resources.Strings.LibraryBrowser_Caption; }
        }

        public string Description
        {
            get { return Resources.Strings.LibraryBrowser_Description; }
        }

        public Icon SmallIcon
        {
            get { return Properties.Resources.LibraryBrowser; }
        }

        public Icon LargeIcon
        {
            get { return Properties.Resources.LibraryBrowser; }
        }

        /// <summary>
        /// Each call replaces the static InstanciaLib, so it always refers to the most recently
        /// created view.
        /// </summary>
        public IView Create()
        {
            LibraryBrowserWrapper.InstanciaLib = new LibraryBrowserWrapper();
            return LibraryBrowserWrapper.InstanciaLib;
        }
        #endregion

        /// <summary>
        /// Subscribes to UIReady; the handler acts only if a library browser view already exists in
        /// the frame.
        /// </summary>
        public LibraryBrowserFactory()
        {
            AP.Deps.Engine.UIReady += Engine_UIReady;
        }

        void Engine_UIReady()
        {
            if (LibraryBrowserWrapper.ActiveToolbox != null)
            {
                // At initialization, ensure that the toolbar w/ placeholder is disabled
                LibraryBrowserWrapper.ActiveToolbox.Enabled = false;
            }
        }
    }
}
