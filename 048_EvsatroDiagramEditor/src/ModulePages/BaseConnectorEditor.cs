using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages;

/// <summary>
/// Base class for connector editor
/// </summary>
public abstract class BaseConnectorEditor : BaseConfigurationEditor, IConnectorEditor
{
    #region *** Private Field(s) ***********************************
    private List<IEditorPage> _internalPages;
    private IConnectorEditorFrame _frame;
    private int _connectorId;
    #endregion  *** Private Field(s) ***********************************

    #region *** Constructor(s) **************************************
    protected BaseConnectorEditor()
        : base()
    {
    }
    #endregion  *** Constructor(s) **************************************

    #region *** Public Property(ies) ******************************
    /// <summary>
    /// Gets or sets the connector editor frame
    /// </summary>
    public IConnectorEditorFrame ConnectorEditorFrame
    {
        get { return _frame; }
        set { _frame = value; }
    }

    /// <summary>
    /// Gets or sets the connector identifier
    /// </summary>
    public int ConnectorId
    {
        get { return _connectorId; }
        set { _connectorId = value; }
    }

    /// <summary>
    /// Hides the editor page configuration
    /// </summary>
    public override bool HideGenericEditor => true;

    #endregion  *** Public Property(ies) ******************************

    #region *** Public Method(s) ***********************************
    /// <summary>
    /// Redraws the all properties for the device.
    /// </summary>
    public override void Reload()
    {
        var objectManager = (_3S.ElreVia.Core.Objects.IObjectManager8)AP.Deps.ObjectMgr;
        // Nothing is reloaded before a frame is set or after its project has been closed.
        if (_frame == null || !objectManager.ExistsProject(_frame.Editor.ProjectHandle))
            return;

        // Pages are created only once; CreatePages fills the internal list through AddEditorPages,
        // which must be called from there because the list exists only then.
        if (Pages == null && _internalPages == null)
        {
            _internalPages = new List<IEditorPage>();
            CreatePages();
            Pages = _internalPages.ToArray();
        }

        foreach (var pageEditor in Pages)
        {
            // Every page must implement IConnectorConfigPage or the cast throws.
            var page = (IConnectorConfigPage)pageEditor;
            var connector = _frame.GetConnector(_connectorId, false);
            page.Reload(connector);
        }
    }

    /// <summary>
    /// API for save all
    /// </summary>
    /// <param name="isCommit">
    /// Commit or validate Save
    /// true: Commit
    /// false: Save
    /// </param>
    public override void Save(bool isCommit)
    {
        try
        {
            // This runs before the commit check, so a user cancelling the compare view is reported
            // even on a non-commit save.
            Evsatro.Utilities.CompareDiffHelper.LookingForCompareDiffView();

            // Saving writes data only on commit and only while the project is still open.
            if (!isCommit || AP.Deps.Engine.Projects.GetProjectByHandle(_frame.Editor.ProjectHandle) == null)
                return;

            //Save data to device 
            foreach (var page in Pages)
            {
                var connectorPage = (IConnectorConfigPage)page;
                // Passing true requests the connector for writing; a null connector skips saving
                // that page.
                var newConnector = _frame.GetConnector(_connectorId, true);
                if (newConnector != null)
                {
                    connectorPage.Save(newConnector);
                }
            }
        }
        catch (CancelledByUserException)
        {
            AP.Deps.Engine.MessageService.Error(Evsatro.Resources.Strings.CpuParametersPage_CompareViewOpenError);
        }
    }
    #endregion

    protected void AddEditorPages(IEditorPage editorPage)
    {
        _internalPages.Add(editorPage);
    }

    protected abstract void CreatePages();
}
