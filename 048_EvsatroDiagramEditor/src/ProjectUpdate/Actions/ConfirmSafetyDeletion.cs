/*
 * A project update action for targets that AP.NextoSystem.Looks.Target.IsDevice accepts. Without a
 * UI, or when no safety objects are imported, it continues without asking. Otherwise it asks a
 * yes/no question; any answer but Yes cancels the update, and Yes runs the
 * delete-imported-safety-objects command with no arguments before continuing.
 */
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using ProjectUpdate;
using SafetySupport;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
  [TypeGuid("{704FAA46-F12C-494D-AAB9-00FB4D635A7F}")]
  internal sealed class ConfirmSafetyDeletion : IUpdateProjectAction
  {
    public bool Match(IDeviceIdentification targetIdentification)
    {
      return AP.NextoSystem.Looks.Target.IsDevice(targetIdentification);
    }

    public UpdateControl Execute(IUpdateContext updateContext)
    {
      if (updateContext.IsNoUI)
        return UpdateControl.Continue;

      // The != true test treats a null plug-in, a null ObjectsImported and a false flag alike, so
      // the prompt appears only when the flag is true.
      if (SafetySupport.Plugin.AP.ObjectsImported?.AreObjectsImported != true)
        return UpdateControl.Continue;

      if (AP.Deps.Engine.MessageService.Prompt(Strings.ProjectUpdate_SafetyQuestion, PromptChoice.YesNo, PromptResult.Yes) != PromptResult.Yes)
        return UpdateControl.Cancel;

      AP.Deps.Engine.CommandManager.GetCommand(CodesysGuids.DeleteSafetyObjectsImportedCommandGuid).ExecuteBatch(new string[0]);
      return UpdateControl.Continue;
    }

  }
}
