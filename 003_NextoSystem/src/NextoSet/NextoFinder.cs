using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Objects;

namespace NextoSet {
  /// <summary>
  /// Finds the set's devices below the controller the finder reads (the active application's).
  /// </summary>
  public class NextoFinder : INextoFinder {
    private readonly IFinder finder;
    private readonly IEditorHelper editorHelper;

    public NextoFinder(INextoSet nextoSet, IFinder finder, IEditorHelper editorHelper) {
      NextoSet = nextoSet;
      this.finder = finder;
      this.editorHelper = editorHelper;
    }

    public INextoSet NextoSet { get; }

    public IEditorDevice GetCpuDeviceEditor() {
      return editorHelper.CreateEditorDevice(NextoSet.GetCpuDeviceFrom(finder.PlcDeviceStub));
    }
  }
}
