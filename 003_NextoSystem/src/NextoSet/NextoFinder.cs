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

    public IFinder Finder => finder;

    public bool IsTarget => NextoSet.Looks.Target.IsDevice(finder.PlcDeviceStub);

    public _3S.ElreVia.Core.Objects.IMetaObjectStub GetCpuDeviceStub() {
      return NextoSet.GetCpuDeviceFrom(finder.PlcDeviceStub);
    }

    public IEditorDevice GetTargetDeviceEditor() {
      return editorHelper.CreateEditorDevice(finder.PlcDeviceStub);
    }

    public IEditorDevice GetBusDeviceEditor() {
      return editorHelper.CreateEditorDevice(NextoSet.GetBusDeviceFrom(finder.PlcDeviceStub));
    }

    /// <summary>
    /// The editors of the scope the finder was made in; null for a finder made without them.
    /// </summary>
    public IGroupEditors Editors { get; }

    public NextoFinder(INextoSet nextoSet, IFinder finder, IEditorHelper editorHelper, IGroupEditors editors)
      : this(nextoSet, finder, editorHelper) {
      Editors = editors;
    }
  }

  /// <summary>
  /// Finds the devices of the set of the tag <typeparamref name="TTag"/>, taken from the repository.
  /// </summary>
  public class NextoFinder<TTag> : NextoFinder, INextoFinder<TTag> where TTag : INextoTag {
    public NextoFinder(INextoSetRepository nextoSetRepository, IFinder finder, IEditorHelper editorHelper)
      : base(nextoSetRepository.GetNextoSet<TTag>(), finder, editorHelper) {
    }

    public NextoFinder(INextoSetRepository nextoSetRepository, IFinder finder, IEditorHelper editorHelper, IGroupEditors editors)
      : base(nextoSetRepository.GetNextoSet<TTag>(), finder, editorHelper, editors) {
    }
  }
}
