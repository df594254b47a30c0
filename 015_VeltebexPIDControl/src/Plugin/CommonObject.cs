/*
 * Checks whether a string is accepted as an identifier by the platform's language model. CheckName
 * builds a scanner over the text through SystemInstances.LanguageModelMgr and asks it for an
 * identifier token. The class keeps no state, so calls are independent of each other.
 */
using System.Text.RegularExpressions;
using _3S.ElreVia.CmpSettings;
using _3S.ElreVia.SfcObject;
using _3S.ElreVia;

namespace Veltebex.PIDControl.Plugin
{
    using System.Resources;
    using System.Windows.Forms;
    using _3S.ElreVia.ApplicationObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Application;
    using _3S.ElreVia.Core.Cmp;
    using _3S.ElreVia.Core.CmpSettingsDef;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.JobManager;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Project;
    using _3S.ElreVia.Core.ProjectSettingsDef;
    using _3S.ElreVia.Core.Shell;
    using _3S.ElreVia.Core.Storage;
    using _3S.ElreVia.Core.Utilities;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.Core.VisualObjects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.DeviceObject.Services;
    using _3S.ElreVia.DeviceObjectAPI;
    using _3S.ElreVia.LanguageModelGUI;
    using _3S.ElreVia.LibraryManager;
    using _3S.ElreVia.LibraryManager.LanguageModel;
    using _3S.ElreVia.LibraryManager.View;
    using _3S.ElreVia.LibraryManagerGUI;
    using _3S.ElreVia.ObjectLock;
    using _3S.ElreVia.OEM;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.PropertyView;
    using _3S.ElreVia.Shell;
    using _3S.ElreVia.STObject;
    using WeifenLuo.WinFormsUI.Docking;
    using WeifenLuo.WinFormsUI.ThemeVS2012Light;
    using WeifenLuo.WinFormsUI.ThemeVS2015;

    /// <summary>
    /// Summary description for CommonObject.
    /// </summary>
    public static class CommonObject
    {
        /// <summary>
        /// Returns false when no scanner is created or when Match reports nothing. Any positive
        /// count from Match is taken as a valid name.
        /// </summary>
        public static bool CheckName(string stName)
        {
            IScanner scanner = SystemInstances.LanguageModelMgr.CreateScanner(stName, true, true, true, true);
            // The null test comes first and && short-circuits, so Match is never called on a
            // missing scanner. The matched token itself is discarded.
            return (scanner != null) && (scanner.Match(TokenType.Identifier, true, out _) > 0);
        }

    }
}
