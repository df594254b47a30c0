/*
 * Opens and closes visual-style files for the main form and declares the menu commands, command
 * groups and command interfaces that the editor builds its menus from. When a file is opened, the
 * path is first checked against each style repository root by comparing normalized, lowercased
 * path segments. The user is asked to confirm before a style is loaded from a repository. After a
 * successful load the path goes into the pick list and the menu is rebuilt. The open and close
 * helpers share one piece of state, the form's StyleControlAndModel, which holds the open style or
 * null when none is open. Each command class returns fixed resource strings, icons, shortcuts and
 * ordinals, and points to one of the two shared group singletons.
 */
using System;
using System.IO;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.VisualStyles;
using System.Collections.Generic;
using System.Diagnostics;

namespace PELTELOR.VisualStylesEditor.Commands
{
   /// <summary>
   /// Stateless helpers. Every effect goes through the form passed in or through global services
   /// such as SystemInstances.MessageService and Common.StylesRepository.
   /// </summary>
   internal static class FileCommandHelper
   {
        /// <summary>
        /// The form and path must not be null, but this is only asserted in debug builds. For a
        /// repository path the prompt defaults to No, and answering No returns before the cursor or
        /// the form is touched. The current style is replaced without this method asking about
        /// unsaved changes. If loading throws, the pick list is left unchanged.
        /// </summary>
        internal static void OpenFile(MainForm form, string filePath, bool focusGeneral = false) {
            System.Diagnostics.Debug.Assert(form != null, "form != null");
            System.Diagnostics.Debug.Assert(filePath != null, "filePath != null");
            bool inRepository = IsPathInRepository(filePath);
            if (inRepository && SystemInstances.MessageService.Prompt(Properties.Resources.OpenStyleFromReposReadonly_Prompt, PromptChoice.YesNo, PromptResult.No, "VisualStylesEditor_OpenFromRepos_Prompt") == PromptResult.No) {
                return;
            }
            try {
                // The wait cursor is set inside the try block so that the finally block resets it
                // on every exit, including the rethrow below.
                form.Cursor = Cursors.WaitCursor;
                // The assignment runs only if LoadFromFile returns normally, so a failed load
                // leaves the form's previous style in place.
                form.StyleControlAndModel = ControlAndModel.LoadFromFile(filePath, inRepository, focusGeneral);
                AddPickListItem(form, filePath);
            } catch (Exception ex) {
                // A file that exists but failed to load is reported, and the caller never sees the
                // exception. A missing file sends the exception on to the caller.
                if (File.Exists(filePath)) {
                    string message = string.Format(Properties.Resources.OpeningFileFailedPrompt, Path.GetFileName(filePath), ex.Message);
                    if (SystemInstances.MessageService.Prompt(message, PromptChoice.YesNo, PromptResult.Yes, "VisualStylesEditor_OpenInTextEd_Prompt") == PromptResult.Yes) {
                        // Process.Start with a file path lets the shell open the file with
                        // whatever program is associated with its type.
                        Process.Start(filePath);
                    }
                }
                else {
                    // A bare throw rethrows the same exception and keeps its original stack trace.
                    throw;
                }
            } finally {
                form.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true at the first repository source whose root folder contains the path. With no
        /// sources configured it returns false.
        /// </summary>
        internal static bool IsPathInRepository(string filePath) {
            System.Diagnostics.Debug.Assert(filePath != null, "filePath != null");
            foreach (IRepositorySource source in Common.StylesRepository.Sources) {
                if (IsRelativePathBelow(source.RootFolder, filePath)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when no style remains open afterwards. Returns false when the user cancels
        /// or the save fails, and in both cases the style stays open and unchanged. An unmodified
        /// style is cleared without a prompt. Yes saves first, No discards the changes, and Cancel
        /// or any other result keeps the style.
        /// </summary>
        internal static bool CloseCurrentStyle(MainForm form) {
            if (form == null) {
                throw new ArgumentNullException("form");
            }
            if (form.StyleControlAndModel == null) {
                return true;
            }
            if (!form.StyleControlAndModel.Modified) {
                form.StyleControlAndModel = null;
                return true;
            }
            switch (SystemInstances.MessageService.Prompt(Properties.Resources.StyleUnsavedChanges, PromptChoice.YesNoCancel, PromptResult.Yes, "VisualStylesEditor_CloseDespiteChanges_Prompt")) {
                case PromptResult.Yes:
                    // Save returning false means nothing was written, so the style is kept and the
                    // close is reported as not done.
                    if (!form.StyleControlAndModel.Save()) {
                        return false;
                    }
                    form.StyleControlAndModel = null;
                    return true;
                case PromptResult.No:
                    form.StyleControlAndModel = null;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The path is recorded in the options first. RebuildMenu runs after that so the rebuilt
        /// menu can show the new pick-list entry.
        /// </summary>
        internal static void AddPickListItem(MainForm form, string path) {
            System.Diagnostics.Debug.Assert(form != null, "form != null");
            System.Diagnostics.Debug.Assert(path != null, "path != null");
            OptionsHelper.AddPickListItem(path);
            form.RebuildMenu();
        }

        private static string NormalizePath(string stPath, bool bCaseInsensitive) {
            try {
                Uri uri = new Uri(stPath);
                stPath = uri.IsFile ? uri.LocalPath : stPath;
                if (bCaseInsensitive) {
                    stPath = stPath.ToLowerInvariant();
                }
                return stPath;
            } catch {
                return stPath;
            }
        }

        /// <summary>
        /// A child path equal to the parent also counts as below it. For example, parent
        /// "C:\Styles\" and child "C:\STYLES\Blue\a.xml" split into ["c:","styles"] and
        /// ["c:","styles","blue","a.xml"]. Both parent segments match, so the result is true.
        /// </summary>
        private static bool IsRelativePathBelow(string parentFolderAbsolute, string childFolderToCheckAbsolute) {
            if (parentFolderAbsolute == null) {
                        throw new ArgumentNullException("parentFolderAbsolute");
                    }
            if (childFolderToCheckAbsolute == null) {
                        throw new ArgumentNullException("childFolderToCheckAbsolute");
                    }
            // Both paths are lowercased and split on '\' into segments, so the test is per whole
            // segment: "c:\styles" is not a parent of "c:\stylesold\a.xml", because "styles"
            // differs from "stylesold" at index 1. A trailing backslash on the parent is trimmed
            // before splitting, so it adds no empty last segment.
            string[] parent = NormalizePath(parentFolderAbsolute, true).TrimEnd('\\').Split(new char[] { '\\' });
            string[] child = NormalizePath(childFolderToCheckAbsolute, true).Split(new char[] { '\\' });
            // A parent with more segments than the child cannot contain it. This check also keeps
            // the loop below from indexing past the end of the child array.
            if (parent.Length > child.Length) {
                return false;
            }
            for (int i = 0; i < parent.Length; i++) {
                if (parent[i] != child[i]) {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Menu entry in the Localization group. Execute and Enabled are not declared here, so they
    /// come from StdCommand. Ordinals 100, 200 and 300 set the order of the three localization
    /// commands.
    /// </summary>
    [TypeGuid("{BFA67012-96BB-4FB9-8F26-BD3B80509EAE}")]
    public class LocalizationAddLanguageCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.LocalizationAddLanguage_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.LocalizationAddLanguage_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("AddLanguageSmall.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return null;
            }
        }

        public ICommandGroup Group {
            get {
                return LocalizationCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 100;
            }
        }
    }

    /// <summary>
    /// Second localization entry, ordinal 200, with no shortcut.
    /// </summary>
    [TypeGuid("{3474D485-F69E-4861-BCC2-347C8EE0EC89}")]
    public class LocalizationRemoveLanguageCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.LocalizationRemoveLanguage_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.LocalizationRemoveLanguage_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("RemoveLanguageSmall.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return null;
            }
        }

        public ICommandGroup Group {
            get {
                return LocalizationCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 200;
            }
        }
    }

    /// <summary>
    /// Third localization entry, ordinal 300. It returns null for both icon and shortcut, so it has
    /// neither.
    /// </summary>
    [TypeGuid("{063FF5B3-9AAC-4CFB-A619-24C360877F58}")]
    public class LocalizationRenameLanguageCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.LocalizationRenameLanguage_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.LocalizationRenameLanguage_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return null;
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return null;
            }
        }

        public ICommandGroup Group {
            get {
                return LocalizationCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 300;
            }
        }
    }

    /// <summary>
    /// A single shared instance is exposed through Singleton, and the localization commands return
    /// it as their Group. Its ordinal is 4000, compared with 3000 for the Styles group.
    /// </summary>
    public class LocalizationCommandGroup : ICommandGroup {
        public static readonly ICommandGroup Singleton = new LocalizationCommandGroup();

        public string Name {
            get {
                return Properties.Resources.Localization;
            }
        }

        public int Ordinal {
            get {
                return 4000;
            }
        }
    }

    /// <summary>
    /// Creates a child entry in the Styles group with Ctrl+B. Each read of OptionalShortcut builds
    /// a new CommandShortcut object.
    /// </summary>
    [TypeGuid("{8745DA4E-1F85-49A4-925A-286458F7ACD1}")]
    public class StyleAddChildCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.StyleCreateChildEntry_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.StyleCreateChildEntry_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("CreateNewChildEntry.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return new CommandShortcut(Shortcut.CtrlB);
            }
        }

        public ICommandGroup Group {
            get {
                return StyleCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 100;
            }
        }
    }

    /// <summary>
    /// Creates a sibling entry with Ctrl+I, ordinal 200, directly after the child entry command.
    /// </summary>
    [TypeGuid("{5630E871-17B0-4F5B-8798-C20E949C2585}")]
    public class StyleAddSiblingCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.StyleCreateSiblingEntry_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.StyleCreateSiblingEntry_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("CreateNewSiblingEntry.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return new CommandShortcut(Shortcut.CtrlI);
            }
        }

        public ICommandGroup Group {
            get {
                return StyleCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 200;
            }
        }
    }

    /// <summary>
    /// Alt+Down. Its ordinal 30100 puts it just before the move-up command at 30200.
    /// </summary>
    [TypeGuid("{9F79831F-24E1-4C5C-8D4C-A404B3606F3C}")]
    public class StyleMoveDownCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.StyleMoveDown_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.StyleMoveDown_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("MoveDown.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return new CommandShortcut(Shortcut.AltDownArrow);
            }
        }

        public ICommandGroup Group {
            get {
                return StyleCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 30100;
            }
        }
    }

    /// <summary>
    /// Alt+Up, ordinal 30200, in the Styles group.
    /// </summary>
    [TypeGuid("{536BECF2-EA64-40BD-9826-5DD7D68200D2}")]
    public class StyleMoveUpCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.StyleMoveUp_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.StyleMoveUp_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("MoveUp.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return new CommandShortcut(Shortcut.AltUpArrow);
            }
        }

        public ICommandGroup Group {
            get {
                return StyleCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 30200;
            }
        }
    }

    /// <summary>
    /// Ordinal 60000 with no shortcut, so it sits between the move commands and validation.
    /// </summary>
    [TypeGuid("{417A33AA-6326-4269-AE2C-C0ECFC8E4076}")]
    public class StyleSortOrderCommand : StdCommand, ICommand {
        public string Name {
            get {
                return Properties.Resources.StyleSortOrder_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.StyleSortOrder_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("SortOrder.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return null;
            }
        }

        public ICommandGroup Group {
            get {
                return StyleCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 60000;
            }
        }
    }

    /// <summary>
    /// Unlike the other commands, this one implements ICommand directly and defines Execute and
    /// Enabled itself.
    /// </summary>
    [TypeGuid("{13B36B4B-8E7F-4FE9-9A0C-78934A9B8DB9}")]
    public class StyleValidateCommand : ICommand {
        /// <summary>
        /// A null result from Validate means the style passed, and an information message is shown.
        /// Any other string is shown as the error text. The model is dereferenced without a check,
        /// so this relies on Enabled having returned true for the same form.
        /// </summary>
        public void Execute(MainForm form) {
            string t = form.StyleControlAndModel.Validate();
            if (t == null) {
                SystemInstances.MessageService.Information(Properties.Resources.Validation_Ok, "VisualStylesEditor_StyleValidation_Ok");
            }
            else {
                SystemInstances.MessageService.Error(t, "VisualStylesEditor_StyleValidation_Error");
            }
        }

        public string Name {
            get {
                return Properties.Resources.StyleValidate_Name;
            }
        }

        public string Tooltip {
            get {
                return Properties.Resources.StyleValidate_Tooltip;
            }
        }

        public Icon OptionalIcon {
            get {
                return IconHelper.GetIcon("Validate.ico");
            }
        }

        public ICommandShortcut OptionalShortcut {
            get {
                return new CommandShortcut(Shortcut.CtrlShiftV);
            }
        }

        /// <summary>
        /// Throws on a null form. Otherwise it enables validation only while a style is open.
        /// </summary>
        public bool Enabled(MainForm form) {
            if (form == null) {
                throw new ArgumentNullException("form");
            }
            return form.StyleControlAndModel != null;
        }

        public ICommandGroup Group {
            get {
                return StyleCommandGroup.Singleton;
            }
        }

        public int Ordinal {
            get {
                return 90000;
            }
        }
    }

    /// <summary>
    /// Shared group instance, exposed through Singleton, for the style commands above, with ordinal
    /// 3000.
    /// </summary>
    public class StyleCommandGroup : ICommandGroup {
        public static readonly ICommandGroup Singleton = new StyleCommandGroup();

        public string Name {
            get {
                return Properties.Resources.Styles;
            }
        }

        public int Ordinal {
            get {
                return 3000;
            }
        }
    }
}

namespace PELTELOR.VisualStylesEditor {
    /// <summary>
    /// Both constants are compile-time values, so they are copied into any assembly that references
    /// them.
    /// </summary>
    internal static class Constants {
        internal const int OrdinalBorderDifference = 20000;

        internal const string StylesExtension = "visustyle.xml";
    }
}

namespace PELTELOR.VisualStylesEditor.Commands {
    /// <summary>
    /// A command run against the main form with no extra arguments.
    /// </summary>
    public interface ICommand : ICommandBase {
        void Execute(MainForm form);
    }

    /// <summary>
    /// Members every command provides to build its menu entry. The commands above return null for
    /// OptionalIcon and OptionalShortcut when they have no icon or shortcut. Enabled is asked per
    /// form, and Group and Ordinal place the entry.
    /// </summary>
    public interface ICommandBase {
        string Name {
            get;
        }

        string Tooltip {
            get;
        }

        Icon OptionalIcon {
            get;
        }

        ICommandShortcut OptionalShortcut {
            get;
        }

        bool Enabled(MainForm form);

        ICommandGroup Group {
            get;
        }

        int Ordinal {
            get;
        }
    }

    /// <summary>
    /// A command that also takes an args object. GetArgsForInteractiveCall builds that object from
    /// the form, and NecessaryBatchOption names the batch option the command is tied to.
    /// </summary>
    public interface ICommandBatchCallable : ICommandWithArgs, ICommandBase {
        string NecessaryBatchOption {
            get;
        }

        object GetArgsForInteractiveCall(MainForm form);
    }

    public interface ICommandGroup {
        string Name {
            get;
        }

        int Ordinal {
            get;
        }
    }

    /// <summary>
    /// Wraps a Windows Forms Shortcut value, such as Shortcut.CtrlB used above.
    /// </summary>
    public interface ICommandShortcut {
        Shortcut Shortcut {
            get;
        }
    }

    /// <summary>
    /// Execute receives an args object, which the interface does not type, in addition to the form.
    /// </summary>
    public interface ICommandWithArgs : ICommandBase {
        void Execute(MainForm form, object args);
    }

    /// <summary>
    /// A command with arguments that also exposes a sequence of sub-command names.
    /// </summary>
    public interface IListCommand : ICommandWithArgs, ICommandBase {
        IEnumerable<string> SubCommands {
            get;
        }
    }
}
