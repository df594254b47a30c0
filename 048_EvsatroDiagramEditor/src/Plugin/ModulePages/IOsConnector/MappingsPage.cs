using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Evsatro.Forms.ModulePages.IOsConnector;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.IOsConnector
{
    /// <summary>
    /// Class <see cref="MappingsPage" />.
    /// Implements the <see cref="IEditorPage3" />
    /// Implements the <see cref="IConnectorConfigPage" />
    /// Implements the <see cref="IEditorPageAppearance3" />
    /// </summary>
    /// <seealso cref="IEditorPage3" />
    /// <seealso cref="IConnectorConfigPage" />
    /// <seealso cref="IEditorPageAppearance3" />
    [TypeGuid("D17FEEAE-4A27-4B11-BC8A-52AEEC2AB349")]
    public class MappingsPage : IEditorPage3, IConnectorConfigPage, IEditorPageAppearance3
    {
        #region Private Members

        /// <summary>
        /// The control.
        /// </summary>
        private MappingsPageControl _control;

        /// <summary>
        /// The editor.
        /// </summary>
        private IConnectorEditor _editor;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingsPage" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public MappingsPage(IConnectorEditor editor)
        {
            this._editor = editor;
            // The control is created with the page and lives as long as the page does. Control,
            // IsOnline, OnlineModeExcludeList and both standard-command members all forward to
            // this same instance.
            _control = new MappingsPageControl(editor.ConnectorEditorFrame);
        }

        #endregion Constructors

        #region IEditorPage3 Implementations

        /// <summary>
        /// The general control of a page without buttons.
        /// </summary>
        public Control Control
        {
            get
            {
                // This is always the same control instance. Online-mode updates and standard
                // commands act on whatever this property returns, so it must not be swapped for a
                // new control.
                return _control;
            }
        }

        /// <summary>
        /// Gets a bitmap representing tabs marking dirty state.
        /// </summary>
        public Icon Icon
        {
            get
            {
                // No tab icon is supplied for this page.
                return null;
            }
        }

        /// <summary>
        /// Gets an internal page identifier.
        /// </summary>
        public string PageIdentifier
        {
            get
            {
                // This fixed identifier is independent of the localised name below. It must stay
                // stable and distinct from the other I/O pages.
                return "MappingsPage";
            }
        }

        /// <summary>
        /// Gets the name of the page to be shown in the UI.
        /// </summary>
        public string PageName
        {
            get
            {
                // The display name comes from the resources, so it may change with the UI
                // language. PageIdentifier does not.
                return Strings.IoConnectorMappingIntegratedIoPage_Name;
            }
        }

        /// <summary>
        /// Gets the online mode exclude list.
        /// </summary>
        /// <value>
        /// The online mode exclude list.
        /// </value>
        public IList<Control> OnlineModeExcludeList => _control.OnlineModeExcludeList;

        /// <summary>
        /// Sets a value indicating whether the editor is in online mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is online; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnline { set => _control.UpdateOnlineMode(value); }

        /// <summary>
        /// Gets a value indicating whether this page needs online mode in addition to Edit/Config mode.
        /// </summary>
        /// <remarks>
        /// This property is not more used by <see href="_3S.CoDeSys.DeviceEditor.IEditorPageAppearance3" /> and it always returns FALSE.
        /// </remarks>
        /// <value>
        ///   <c>true</c> if this instance has online mode; otherwise, <c>false</c>.
        /// </value>
        [Obsolete("This property is not more used by IEditorPageAppearance3 and it always returns FALSE.")]
        public bool HasOnlineMode { get { return false; } }

        /// <summary>
        /// Executes the standard command.
        /// </summary>
        /// <param name="commandGuid">The command unique identifier.</param>
        public void ExecuteStandardCommand(Guid commandGuid) => _control.ExecuteStandardCommand(commandGuid);

        /// <summary>
        /// Determines whether this instance can execute the standard command defined by commandGuid.
        /// </summary>
        /// <param name="commandGuid">The command unique identifier.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute standard command; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecuteStandardCommand(Guid commandGuid) => _control.CanExecuteStandardCommand(commandGuid);

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose() => GC.SuppressFinalize(this);

        /// <summary>
        /// Reloads all editor views according to the documents elements. <br/>
        /// For devices this reloads the content of all connector editors.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Reload(IConnector connector) => _control.Reload();

        /// <summary>
        /// Save the changes in the document. <br/>
        /// For devices this saves the content of all connector editors.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Save(IConnector connector)
        {
            // Save differs from the other I/O pages in one way: the connector is accepted but not
            // handed to the control, whose Save takes no argument.
            try
            {
                // This must run before the control writes. If it throws CancelledByUserException,
                // nothing of the control's save runs.
                CompareDiffHelper.LookingForCompareDiffView();
                _control.Save();
            }
            catch (_3S.ElreVia.Core.CancelledByUserException ex)
            {
                if (ex != null)
                {
                    // A cancelled save ends with this message and is not rethrown. The caller sees
                    // a normal return even though nothing was written.
                    VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        #endregion IEditorPage3 Implementations

        #region IEditorPages Obsolete Methods

        /// <summary>
        /// Marks the text on the specified position in a special way. <br/>
        /// Tools like errors, where-used, or search in files use this way to display their results.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="length">The length.</param>
        /// <param name="tag">The 'User-UI-Tag'?.</param>
        public void Mark(long position, int length, object tag)
        {
        }

        /// <summary>
        /// Selects the specified position.
        /// </summary>
        /// <param name="position">The position (interval begin).</param>
        /// <param name="length">The length (interval length).</param>
        public void Select(long position, int length)
        {
        }

        /// <summary>
        /// Unmark all markings of the given tag. <br/>
        /// If the given tag is null then all markings are removed.
        /// </summary>
        /// <param name="tag">The 'User-UI-Tag'?.</param>
        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// Returns the editor's current selection.
        /// </summary>
        /// <param name="position">Position indicator where to start to count.</param>
        /// <param name="offset">The count offset = distance from line start.</param>
        /// <param name="length">The number of positions after start to select.</param>
        public void GetSelection(out long position, out short offset, out int length)
        {
            // This returns a fixed answer whatever the control shows: position 0, offset 0 and
            // length -1. HeadParametersPage reports position -1 and length 0 instead, so callers
            // cannot rely on one "no selection" convention across these pages.
            position = 0;
            offset = 0;
            length = -1;
        }

        #endregion IEditorPages Obsolete Methods
    }
}
