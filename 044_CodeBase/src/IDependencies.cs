using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.TargetSettings;

namespace CodeBase
{
    /// <summary>
    /// Represents a component providing all necessary dependencies.
    /// </summary>
    internal interface IDependencies
    {
        /// <summary> Gets the engine. </summary>
        IEngine3 Engine { get; }

        /// <summary> Gets the object manager. </summary>
        IObjectManager5 ObjectMgr { get; }

        /// <summary> Gets the target settings manager. </summary>
        ITargetSettingsManager TargetSettingsMgr { get; }
    }
}
