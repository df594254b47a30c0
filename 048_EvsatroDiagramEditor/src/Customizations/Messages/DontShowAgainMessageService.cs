/*
 * Shows a message box with a don't-show-again check box and records that choice as a subkey under
 * the project-storage option root, so callers can test HasMessageKey before prompting again.
 */
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;
using Evsatro.Forms.BaseForms;

namespace Evsatro.DiagramEditor.Customizations.Messages {
  static class DontShowAgainMessageService {

    private static IOptionKey projectStorage = AP.Deps.OptionStorage.GetRootKey(OptionRoot.ProjectStorage);

    public static bool HasMessageKey(string messageSubKey) {
      return projectStorage.HasSubKey(messageSubKey);
    }

    public static void CreateMessageKey(string messageSubKey) {
      projectStorage.CreateSubKey(messageSubKey);
    }

    public static bool ExecutePrompt(string messageSubKey, string message, Icon icon, OptionalButton optionalButton) {
      using (DontShowAgainMessageBox dialog = new DontShowAgainMessageBox(message, icon, optionalButton)) {
        // Any result other than OK returns false and records nothing, even when the box was
        // checked.
        if (dialog.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
          return false;
        if (dialog.IsDontShowAgainMessageChecked)
          CreateMessageKey(messageSubKey);
        return true;
      }
    }
  }
}
