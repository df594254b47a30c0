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

    /// <summary>The finder the set's devices are looked for from.</summary>
    CdsObjectsHelper.Objects.IFinder Finder { get; }

    /// <summary>Whether the controller is a target of the set.</summary>
    bool IsTarget { get; }

    /// <summary>The set's CPU device of the controller.</summary>
    _3S.ElreVia.Core.Objects.IMetaObjectStub GetCpuDeviceStub();

    /// <summary>The editor of the controller (target) device.</summary>
    IEditorDevice GetTargetDeviceEditor();

    IEditorDevice GetBusDeviceEditor();

    IGroupEditors Editors { get; }
  }

  /// <summary>
  /// The finder of the set of the tag <typeparamref name="TTag"/>.
  /// </summary>
  public interface INextoFinder<TTag> : INextoFinder where TTag : INextoTag {
  }
}
