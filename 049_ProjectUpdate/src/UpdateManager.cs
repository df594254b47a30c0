using System.Collections.Generic;
using System.Linq;

using CommunityToolkit.Diagnostics;

// using Engine; -- nothing of it is used here and no part holds it.

using _3S.ElreVia.Core;

namespace ProjectUpdate
{
  /// <summary>
  /// Class to handle the update project, from creating a <see cref="IUpdateContext"/> and queuing the actions.
  /// </summary>
  internal sealed class UpdateManager
  {
    private readonly UpdateContextFactory contextFactory;
    private readonly ActionQueueManager queueManager;

    /// <summary>
    /// Ininitialize a new instance of the <see cref="UpdateManager" /> class.
    /// </summary>
    /// <param name="contextFactory">The context factory instance to use.</param>
    /// <param name="queueManager">The queue manager instance to use.</param>
    public UpdateManager(UpdateContextFactory contextFactory, ActionQueueManager queueManager)
    {
      Guard.IsNotNull(contextFactory, nameof(contextFactory));
      Guard.IsNotNull(queueManager, nameof(queueManager));

      this.contextFactory = contextFactory;
      this.queueManager = queueManager;
    }

    /// <summary>
    /// Executes update administration.
    /// </summary>
    public void Execute()
    {
      // Cancelling from any action ends the whole run without error; later phases do not run.
      try
      {
        IUpdateContext context = contextFactory.Create();
        // Status is set only after the context is created, so a failure in Create leaves the flags
        // to the finally reset.
        UpdateProjectActiveApplication.SetStatus(true, context.IsNoUI, context.NewPlcDescription, context.NewProfileName);

        ExecuteActions(queueManager.GetFirstActions(), context);

        // The context is rebuilt between phases because the first actions can change the PLC
        // device, and main and last actions must match against the new identification.
        context = contextFactory.CreateWithUpdatedFinder();
        ExecuteActions(queueManager.GetMainActions(), context);
        ExecuteActions(queueManager.GetLastActions(), context);
      }
      catch (CancelledByUserException)
      {
        // Intended behaviour...
      }
      finally
      {
        UpdateProjectActiveApplication.SetStatus(isExecuting: false, isNoUI: false);
      }
    }

    /// <summary>
    /// Actions run in the order given; an action whose Match rejects the current PLC device
    /// identification is skipped.
    /// </summary>
    private void ExecuteActions(IEnumerable<IUpdateProjectAction> actions, IUpdateContext context)
    {
      foreach (var action in actions)
      {
        if (!action.Match(context.Finder.PlcDeviceIdentification))
          continue;

        // A Cancel result aborts the remaining actions in this and all later phases.
        if (action.Execute(context) == UpdateControl.Cancel)
          throw new CancelledByUserException();
      }
    }
  }
}
