using _3S.ElreVia.Core;
using _3S.ElreVia.Core.TargetSettings;

namespace CodeBase
{
    /// <summary>
    /// Represents a component providing all necessary dependencies.
    /// </summary>
    internal interface IDependencies
    {
        /// <summary> Gets the engine. </summary>
        IEngine Engine { get; }

        /// <summary> Gets the target settings manager. </summary>
        ITargetSettingsManager TargetSettingsMgr { get; }
    }
}
