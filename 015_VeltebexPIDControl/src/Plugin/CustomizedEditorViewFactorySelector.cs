/*
 * Implements ICustomizedEditorViewFactorySelector and carries a TypeGuid.
 * EditEditorViewFactoryList has an empty body, so the list of editor view factory GUIDs passed in
 * for an object type comes back unchanged: nothing is added, removed or reordered.
 */
using WeifenLuo.WinFormsUI.ThemeVS2012Light;
using WeifenLuo.WinFormsUI.ThemeVS2015;

namespace Veltebex.PIDControl.Plugin
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.JobManager;
    using _3S.ElreVia.Core.Shell;
    using _3S.ElreVia.Core.VisualObjects;
    using _3S.ElreVia.Core.Views;
    using WeifenLuo.WinFormsUI.Docking;
    using ST = _3S.ElreVia.Core.StringTable.Strings;

    /// <summary>
    /// Summary description for CustomizedEditorViewFactorySelector.
    /// </summary>
    [TypeGuid("{a1516daf-7e49-4167-85b3-6b250dd68b2f}")]
    public class CustomizedEditorViewFactorySelector : ICustomizedEditorViewFactorySelector
    {
        private static readonly Guid NewFactory = new Guid("{97435d38-dea7-4be0-97c3-c4b312f8a7c8}");

        public void EditEditorViewFactoryList(IList<Guid> editorViewFactoryGuids, Type objectType, Type[] embeddedObjectTypes)
        {
        }
    }
}
