using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.UserManagement;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The visualisation manager of an application: the settings of its visualisations; each later version adds what
    /// its callers read through it.
    /// </summary>
    public interface IVisualManagerObject : IObject, PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelProvider, _3S.ElreVia.VisualObject.IVisualManagerObject
    {
        IVisualManagerViewSettings ViewSettings { get; }
    }

    public interface IVisualManagerObject2 : IVisualManagerObject
    {
        /// <summary>The hotkeys configured for all visualisations of the application.</summary>
        IHotkeysConfiguration Hotkeys { get; }
    }

    public interface IVisualManagerObject3 : IVisualManagerObject2
    {
        /// <summary>Where the manager keeps how its clients instantiate the visualisations (null until created).</summary>
        IVisualizationClientInstantiationStorage VisualizationInstantiationStorage { get; }
    }

    public interface IVisualManagerObject4 : IVisualManagerObject3
    {
    }

    public interface IVisualManagerObject5 : IVisualManagerObject4
    {
        /// <summary>The visualisation's user management (null while there is none).</summary>
        IVisuUserManagement VisuUserMgmt { get; set; }
    }

    public interface IVisualManagerObject6 : IVisualManagerObject5
    {
    }

    public interface IVisualManagerObject7 : IVisualManagerObject6
    {
    }

    public interface IVisualManagerObject8 : IVisualManagerObject7
    {
    }

    public interface IVisualManagerObject9 : IVisualManagerObject8
    {
    }

    public interface IVisualManagerObject10 : IVisualManagerObject9
    {
        /// <summary>The font settings of all visualisations (null until created).</summary>
        IVisualManagerFontSettings FontSettings { get; }
    }
}
