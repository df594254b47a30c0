namespace PELTELOR.ElreVia.VisualElem
{
    using System;
    using PELTELOR.ElreVia.VisualStyles;

    /// <summary>
    /// What an element editor is told about the visualization it edits in: the project, object,
    /// active style, target constraints and the hotkey settings.
    /// </summary>
    public interface IVisualElemEditiorContext
    {
        IVisualElemTargetConstraint[] TargetConstraints { get; }

        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        IVisualizationStyle CurrentlyActiveStyle { get; }

        object AvailableHotkeysProvider { get; }

        object HotkeysConfiguration { get; }
    }
}
