namespace Evsatro.DiagramEditor.Plugin.ModulePages {

  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Views;
  using _3S.ElreVia.DeviceEditor;
  using System;
  using System.Linq;
  using System.Windows.Forms;
  using Evsatro.Devices.DeviceData;
  using Evsatro.Devices.DeviceData.DevicesBase;

  /// <summary>
  /// Abstract base implementation of the <see cref="IDeviceEditor"/> interface.
  /// The device editor itself is an empty shell which only supports creation and
  /// loading. No parameters can be edited.
  /// </summary>
  public abstract class BaseConfigurationEditor : IDeviceEditor {

    /// <summary>
    /// Holds the frame assigned by the host, which stays null until the host sets it.
    /// </summary>
    private IDeviceEditorFrame _frame;

    private IEditorPage[] _pages;

    /// <summary>
    /// Subscribes for the whole application frame, so the handler runs for every closing view until
    /// it unsubscribes itself.
    /// </summary>
    protected BaseConfigurationEditor() {

      AP.Frame.ViewClosing += OnViewClosing;
    }

    #region IBaseDeviceEditor Members
    /// <summary>
    /// Gets or sets the device editor frame interface.
    /// </summary>
    /// <value>The device editor frame interface.</value>
    public IDeviceEditorFrame DeviceEditorFrame {

      get {

        return _frame;
      }
      set {

        _frame = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether to hide the generic parameter editor.
    /// </summary>
    /// <value><c>true</c> if the generic parameter editor should be hidden; otherwise, <c>false</c>.</value>
    public virtual bool HideGenericEditor {

      get {

        return false;
      }
    }

    /// <summary>
    /// Retrieves the device editor pages.
    /// </summary>
    /// <returns>the device edit pages</returns>
    public IEditorPage[] Pages {
      get {
        return _pages;
      }
      protected set {
        _pages = value;
      }
    }

    public abstract void Reload();

    /// <summary>
    /// Gets the parameter filter.
    /// </summary>
    /// <returns>the hide parameter delegate</returns>
    public virtual HideParameterDelegate GetParameterFilter() {

      return null;
    }

    /// <summary>
    /// Saves the configuration to the <see cref="IDeviceEditorFrame.HostConfiguration"/>.
    /// </summary>
    /// <param name="isCommit">if set to <c>true</c> the save is a complete commit.</param>
    public virtual void Save(bool isCommit) {
    }
    #endregion

    #region IDeviceEditor Members
    /// <summary>
    /// This method gets called whenever CoDeSys wants to
    /// find out if two positions are at the same position or if one of them
    /// comes before the other. You can use this method to add positions to pages which are not
    /// part of the configuration itself. For example error positions in pages which check the
    /// configuration values.
    /// </summary>
    /// <param name="position1">The position1.</param>
    /// <param name="offset1">The offset1.</param>
    /// <param name="position2">The position2.</param>
    /// <param name="offset2">The offset2.</param>
    /// <returns>integer: 0 - the positions are equal; 1 - the first position comes first; -1 - the second position comes first
    /// </returns>
    public int ComparePositions(long position1, int offset1, long position2, int offset2) {

      return 0;
    }

    /// <summary>
    /// Selects the position and activate page.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="length">The length.</param>
    /// <returns></returns>
    public IEditorPage Select(long position, int offset, int length) {
      // Only the first page takes the selection, and only when it implements IEditorPage3;
      // otherwise null is returned.
      if (Pages != null && Pages.Length > 0) {
        IEditorPage3 page = Pages[0] as IEditorPage3;
        if (page != null) {
          page.Select(position, length);
          return Pages[0];
        }
      }

      return null;
    }

    #endregion

    /// <summary>
    /// Get the device data object for an device guid.
    /// </summary>
    /// <param name="projectHandle">The handle of the project which should be searched.</param>
    /// <param name="objectId">The device object id</param>
    /// <returns></returns>
    protected static DeviceDataBase GetDeviceData(
        int projectHandle, Guid objectId) {

      // Returns the device from the first configuration found, or null when there is none.
      foreach (Configuration configuration in
          Configuration.FindConfigurationsForDevice(
              objectId, projectHandle, null)) {

        return configuration.GetDevice(objectId, false);
      }

      return null;
    }

    /// <summary>
    /// Before an editor view closes, validates the live user controls of this editor's own pages so
    /// pending edits are committed, then unsubscribes. The handler unsubscribes only when the
    /// closing view hosts this editor.
    /// </summary>
    private void OnViewClosing(object sender, ViewCancelEventArgs e) {

      IDeviceEditorFrame2 frame = e.View as IDeviceEditorFrame2;

      if (frame != null) {
        // Pages stay null until Reload creates them; no page matches before then.
        var editorPages = Pages;

        foreach (var pageControl in frame.BaseDeviceEditors.SelectMany(baseDeviceEditor => baseDeviceEditor.Pages, (baseDeviceEditor, page) => new { baseDeviceEditor, page })
          .Where(a => editorPages != null && editorPages.Contains(a.page))
          .Select(a => new { a, pageControl = a.page.Control as UserControl })
          .Where(a => a.pageControl != null && !a.a.page.Control.IsDisposed && !a.a.page.Control.Disposing)
          .Select(a => a.pageControl)) {
          pageControl.ValidateChildren();
        }
      }

      if (frame != null && frame.BaseDeviceEditors.Any(editor => ReferenceEquals(editor, this))) {
        AP.Frame.ViewClosing -= OnViewClosing;
      }
    }
  }
}
