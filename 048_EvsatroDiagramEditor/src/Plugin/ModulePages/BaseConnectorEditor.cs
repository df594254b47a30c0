namespace Evsatro.DiagramEditor.Plugin.ModulePages {
  using _3S.ElreVia.Core;
  using _3S.ElreVia.DeviceEditor;
  using System.Collections.Generic;
  using Evsatro.Resources;
  using Evsatro.Utilities;

  /// <summary>
  /// Abstract base implementation of a connector editor. The editor pages are
  /// created by subclasses and reloaded or saved for the configured connector.
  /// </summary>
  public abstract class BaseConnectorEditor : BaseConfigurationEditor, IConnectorEditor {

    private List<IEditorPage> _internalPages;

    private IConnectorEditorFrame _frame;

    private int _connectorId;

    /// <summary>
    /// Get or sets the connector editor frame interface.
    /// </summary>
    /// <value>The connector editor frame interface.</value>
    public IConnectorEditorFrame ConnectorEditorFrame {

      get {

        return _frame;
      }
      set {

        _frame = value;
      }
    }

    /// <summary>
    /// Get or sets the id of the connector to configure.
    /// </summary>
    /// <value>The connector id.</value>
    public int ConnectorId {

      get {

        return _connectorId;
      }
      set {

        _connectorId = value;
      }
    }

    #region IBaseDeviceEditor Members

    /// <summary>
    /// Gets a value indicating whether to hide the generic parameter editor.
    /// </summary>
    /// <value><c>true</c> if the generic parameter editor should be hidden; otherwise, <c>false</c>.</value>
    public override bool HideGenericEditor {

      get {

        return true;
      }
    }
    #endregion

    /// <summary>
    /// Prepares the editor pages for later use. This method has to be overridden
    /// in subclasses. All pages have to be added through the <see cref="AddEditorPages"/>
    /// method. In general each page is added through this method but it is also permitted
    /// to reuse already added pages although this could produce side effects and unwanted behaviour.
    /// </summary>
    protected abstract void CreatePages();

    /// <summary>
    /// Reloads the configuration from <see cref="IDeviceEditorFrame.HostConfiguration"/>.
    /// Every editor page is getting reloaded.
    /// </summary>
    public override void Reload() {
      // Requires ConnectorEditorFrame to be set before Reload; a null frame throws here.
      var host = _frame;

      if (!AP.ObjectManager.ExistsProject(host.Editor.ProjectHandle)) {
        return;
      }

      // Pages are created only once. CreatePages adds them through AddEditorPages, which needs
      // _internalPages to exist first, so the list is set up before the call.
      if (Pages == null && _internalPages == null) {
        _internalPages = new List<IEditorPage>();
        CreatePages();
        Pages = _internalPages.ToArray();
      }

      foreach (IEditorPage page in Pages) {
        // Every page must implement IConnectorConfigPage, or this cast throws.
        var configPage = (IConnectorConfigPage)page;
        var conn = host.GetConnector(_connectorId, false);
        configPage.Reload(conn);
      }
    }

    /// <summary>
    /// Saves the configuration to the <see cref="IDeviceEditorFrame.HostConfiguration"/>.
    /// Every editor page is asked to save the values.
    /// </summary>
    /// <param name="isCommit">if set to <c>true</c> the save is a complete commit.</param>
    public override void Save(bool isCommit) {
      try {
        CompareDiffHelper.LookingForCompareDiffView();

        // Only a commit writes to the connector, and only while the project is still open. The
        // connector is fetched for writing once per page.
        if (isCommit && SystemInstances.Engine.Projects.GetProjectByHandle(_frame.Editor.ProjectHandle) != null) {
          foreach (IConnectorConfigPage page in Pages) {

            var conn = _frame.GetConnector(_connectorId, true) as _3S.ElreVia.DeviceObject.IConnector;
            if (conn != null) {
              page.Save(conn);
            }
          }
        }
      }
      catch (CancelledByUserException e) {
        if (e != null) {
          VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
        }
      }
    }

    /// <summary>
    /// Adds the editor pages.
    /// This method is only called if <see cref="BaseConfigurationEditor.Pages"/> returns null.
    /// </summary>
    protected void AddEditorPages(IEditorPage editorPage) {
      // Throws unless it is called from within CreatePages during the first Reload, since the list
      // does not exist before that.
      _internalPages.Add(editorPage);
    }
  }
}
