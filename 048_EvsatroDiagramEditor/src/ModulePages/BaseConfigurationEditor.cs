using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Views;

using _3S.ElreVia.DeviceEditor;

using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.DiagramEditor.ModulePages
{
    /// <summary>
    /// This class represents the base configuration editor
    /// </summary>
    public abstract class BaseConfigurationEditor : IDeviceEditor, IBaseDeviceEditor2
    {
        #region *** Private Field(s) ***********************************
        private IDeviceEditorFrame _frame;
        private IEditorPage[] _pages;
        #endregion *** Private Field(s) ***********************************

        #region *********************** Constructor ***********************
        /// <summary>
        /// Every editor subscribes to view closing at construction; the handler removes itself
        /// once the device editor frame that shows this editor closes.
        /// </summary>
        protected BaseConfigurationEditor()
            : base()
        {
            ((_3S.ElreVia.Core.Views.IFrame4)AP.Deps.Engine.Frame).ViewClosing += OnViewClosing;
        }
        #endregion

        #region ********************* Public Propert(y|ies) ***************
        public IDeviceEditorFrame DeviceEditorFrame
        {
            get { return _frame;  }
            set { _frame = value; }
        }

        /// <summary>
        /// Hides the editor page configuration
        /// </summary>
        public virtual bool HideGenericEditor
        {
            get 
            {
                return false;
            }
        }

        public IEditorPage[] Pages
        {
            get { return _pages; }
            protected set { _pages = value;  }
        }
        #endregion *******************************************************

        #region ************************ Public Method(s) *****************
        /// <summary>
        /// Returns a filter delegate to hide parameters.<br/>
        /// </summary>
        /// <remarks>If no filter is required, leave the null reference.</remarks>
        /// <returns>
        /// Returns a filter delegate to hide parameters.<br/>
        /// Null reference is returned if no filter delegate is needed.
        /// </returns>
        public virtual HideParameterDelegate GetParameterFilter()
        {
            return null;
        }

        /// <summary>
        /// Save
        /// </summary>
        /// <param name="isCommit">Commit flag</param>
        public virtual void Save(bool isCommit)
        {
        }
        
        /// <summary>
        /// Command handler for searching
        /// </summary>
        public int ComparePositions(long position1, int offset1, long position2, int offset2)
        {
            return 0;
        }
        /// <summary>
        /// Command handler for searching
        /// </summary>
        public IEditorPage Select(long position, int offset, int length)
        {
            // Searching selects only in the first page, and only when that page supports
            // IEditorPage3; otherwise nothing is selected.
            if (_pages != null && _pages.Length > 0)
            {
                if (_pages[0] is IEditorPage3 page)
                {
                    page.Select(position, length);
                    return _pages[0];
                }
            }
            return null;
        }
        #endregion ************************ Public Method(s) *****************
        
        #region *********************** Public Virtual Method(s) **********
        public abstract void Reload();		
        #endregion *********************** Public Virtual Method(s) **********
        
        #region ************* Protected Static Peek|Poke Method(s) ********
        /// <summary>
        /// Helper method to get the device data
        /// </summary>
        protected static DeviceDataBase GetDeviceData(int projectHandle, Guid objectId)
        {
            // Only the first configuration that contains the device is used; null means no
            // configuration holds it.
            foreach (var configuration in Configuration.FindConfigurationsForDevice(objectId, projectHandle))
            {
                return configuration.GetDevice(objectId);
            }
            return null;
        }
        #endregion ************* Protected Static Peek|Poke Method(s) ********
        #region handlers


        /// <summary>
        /// View is closing, validate editor controls
        /// we need this method as child controls does not get event "FormClosing" while device controls
        /// are not nested to Windows.Forms controls
        /// </summary>
        void OnViewClosing(object sender, ViewCancelEventArgs e)
        {
            // Only device editor frames are inspected, and the handler stays subscribed until the
            // frame that shows this editor closes.
            if (e.View is IDeviceEditorFrame2 dframe)
            {
                // get all (including beside references to sub devices) editor pages 
                // and validate user controls
                if (Pages != null)
                {
                    // Controls are validated only for pages owned by this editor, and only while
                    // not disposed or being disposed, since validating a disposed control would
                    // fail.
                    foreach (var ctrl in dframe.BaseDeviceEditors
                        .Where(baseDeviceEditor => baseDeviceEditor is IDeviceEditor)
                        .SelectMany(baseDeviceEditor => baseDeviceEditor.Pages, (baseDeviceEditor, page) => new { baseDeviceEditor, page })
                        .Where(a => Pages.Contains(a.page))
                        .Select(a => new { a, pageControl = a.page.Control as UserControl })
                        .Where(a => a.pageControl != null && !a.a.page.Control.IsDisposed && !a.a.page.Control.Disposing)
                        .Select(a => a.pageControl))
                    {
                        // ValidateChildren runs the validation handlers that would otherwise not
                        // fire because these controls are not hosted in a closing form.
                        ctrl.ValidateChildren();
                    }
                }
                //now we can unlatch our handler
                if (dframe.BaseDeviceEditors.Contains(this))
                    ((_3S.ElreVia.Core.Views.IFrame4)AP.Deps.Engine.Frame).ViewClosing -= OnViewClosing;
            }
        }
        #endregion
    }
}
