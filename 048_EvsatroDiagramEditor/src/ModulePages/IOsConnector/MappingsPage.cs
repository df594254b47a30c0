using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using Evsatro.Resources;
using Evsatro.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    /// <summary>
    /// This is the only page that also implements IEditorPage2 and IEditorPage3, which gives it
    /// selection handling, online mode and standard commands.
    /// </summary>
    [TypeGuid("D17FEEAE-4A27-4B11-BC8A-52AEEC2AB349")]
    public class MappingsPage : IEditorPage2, IEditorPage3, IConnectorConfigPage
    {
        #region fields

        private readonly MappingsPageControl _control;

        private readonly IConnectorEditor _editor;

        #endregion

        #region constructors

        public MappingsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new MappingsPageControl(editor.ConnectorEditorFrame);
        }

        #endregion

        #region IEditorPage Members

        public Control Control => _control;

        public Icon Icon => null;

        public string PageIdentifier => "MappingsPage";

        public string PageName => Strings.IoConnectorMappingIntegratedIoPage_Name;

        #endregion

        #region IConnectorConfigPage Members

        public void Reload(IConnector connector) =>
            _control.Reload();

        public void Save(IConnector connector)
        {
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();
                // Unlike the other pages, this control's Save takes no connector.
                _control.Save();
            }
            catch (CancelledByUserException)
            {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }
        #endregion

        #region IEditorPage2 Members

        /// <inheritdoc />
        public void Select(long position, int length) 
        { }

        /// <inheritdoc />
        public void Mark(long position, int length, object tag) 
        { }

        /// <inheritdoc />
        public void UnmarkAll(object tag) 
        { }

        /// <inheritdoc />
        public void GetSelection(out long position, out short offset, out int length)
        {
            // Determines that document currently tracks a selection.
            // This avoids IObjectSet.Manipulated to be caught inside IDevice.SelectModule when trying to select the integrated I/Os.
            // According to the documentation of IEditorPage2 interface "This requirement is checked by IEditCommandManager.UpdateScriptCommandStates() → IDocumentView.InvokeClaimRule('DocumentIsNotSelected')"
            // However, this behaviour is not checked from other implementations of IEditorPage2.
            position = 0;
            offset = 0;
            // A length of -1 combined with position 0 reports that a selection is tracked, as the
            // comment above describes.
            length = -1;
        }

        #endregion

        #region IEditorPage3 Members

        public IList<Control> OnlineModeExcludeList => _control.OnlineModeExcludeList;

        /// <summary>
        /// Online mode is passed on to the control, which then updates its controls for online use.
        /// </summary>
        public bool IsOnline { set => _control.UpdateOnlineMode(value); }

        [Obsolete("This property is not more used by IEditorPageAppearance3 and it always returns FALSE.", false)]
        public bool HasOnlineMode => false;
        public void ExecuteStandardCommand(Guid commandGuid) => _control.ExecuteStandardCommand(commandGuid);

        public bool CanExecuteStandardCommand(Guid commandGuid) => _control.CanExecuteStandardCommand(commandGuid);

        #endregion

        /// <summary>
        /// Disposing the page also disposes the control it owns.
        /// </summary>
        public void Dispose()
        {
            _control?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
