/*
 * Shows a dialog with a don't-show-again box and records that choice as a marker subkey under the
 * project settings root; HasWebMessageKey reports whether that marker exists.
 */
using System.Windows.Forms;

using _3S.ElreVia.Core.Options;

using Evsatro.DiagramEditor.Events;
using Evsatro.Forms.BaseForms;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Customizations.Messages
{
    static class WebMessageService
    {
        public const string WebMessageSubKey = "{D037F0BC-BC70-42DD-A8B7-B97E23007319}";
        public static bool HasWebMessageKey() => projectStorage.HasSubKey(WebMessageSubKey);

        public static void CreateWebMessageKey() => projectStorage.CreateSubKey(WebMessageSubKey);

        static IOptionKey projectStorage = AP.OptionStorage.GetRootKey(_3S.ElreVia.Core.Options.OptionRoot.ProjectSettings);

        public static bool ExecutePrompt()
        {
            using (var message = new DontShowAgainMessageBox(Strings.BehavioralHooks_ShowConfiguredByWebInformations))
            {
                // Any result other than OK, including closing the dialog, returns false and writes
                // no key, even if the box was checked.
                if (message.ShowDialog(AP.FrameForm) != DialogResult.OK)
                {
                    return false;
                }
                else
                {
                    if (message.IsDontShowAgainMessageChecked)
                    {
                        WebMessageService.CreateWebMessageKey();
                    }
                    return true;
                }
            }
        }
    }
}
