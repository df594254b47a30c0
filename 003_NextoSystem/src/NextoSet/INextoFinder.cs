using CdsObjectsHelper.Editors;

namespace NextoSet {
  /// <summary>
  /// The devices of a set below the controller of an application: the set and the editors of its
  /// devices.
  /// </summary>
  public interface INextoFinder {
    INextoSet NextoSet { get; }

    /// <summary>
    /// The editor of the set's CPU device of the controller.
    /// </summary>
    IEditorDevice GetCpuDeviceEditor();
  }
}
