using System;
using System.Linq;
using CodeObject;
using Evsatro.DiagramEditor.Commands;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Specials.Redundancy
{
	/// <summary>
	/// Before each download, we re-checked that important conditions are still respected, especially on hot-swap/switchover that have been made
	/// during a synchronization duration (for example process variables triggered by a Boot Application or a warm restart, or even a sudden acceptation
	/// of a waiting connection with ProSys).
	/// </summary>
	internal static class RedundancyLoginConstraints
	{
		/// <summary>
		/// Called on each download to take update decision about whether to pre-empt the download or not with an error message.
		/// </summary>
		public static void PreventDownload(_3S.ElreVia.Core.Online.OnlineEventArgs2 onlineEventArgs)
		{
			// Only application downloads on redundancy-enabled clusters are checked, and the
			// custom services option turns the whole check off.
			if (!MustCheckApplicationDownload(onlineEventArgs)) return;
			if (ConfigurationOptions.DisableCustomServices.Value) return;

			var cpus = GetCpuRedundancyStates();
			var local = cpus.AskedCpuState;
			var remote = cpus.RemoteCpuState;

			// Downloading to the active CPU while its partner is on standby is refused.
			if (local == RedundantState.Active && remote == RedundantState.Standby)
			{
				ShowErrorMessage(StringsLocal.RedundancyLoginConstraints_PreventLocalActive);
			}

			// When the partner is active, a download to the other CPU is allowed only if project
			// synchronization can be read and reports 0.
			if (local != RedundantState.Active && remote == RedundantState.Active)
			{
				if (!GetClusterCommand().TryGetProjectSynchronization(out var projectSynchroStatus))
				{
					// ShowErrorMessage throws, so the status check below is never reached with an
					// unread value.
					ShowErrorMessage(StringsLocal.RedundancyLoginConstraints_NoSyncAvailable);
				}

				if (projectSynchroStatus != 0)
				{
					ShowErrorMessage(StringsLocal.RedundancyLoginConstraints_PreventRemoteActive);
				}
			}
		}

		private static bool MustCheckApplicationDownload(OnlineEventArgs2 onlineEventArgs)
		{
			if (onlineEventArgs == null) return false;
			if (onlineEventArgs.Cause != OnlineEventCause.BeforeApplicationDownload) return false;
			if (!RedundancyHelper.IsClusterRedundantEnabledFrom(
				Stubber.ToStub(AP.PrimaryProject, onlineEventArgs.GuidObject)))
				return false;
			return true;
		}

		/// <summary>
		/// We fail the download indeed because it generates red chips before the download, then a download is on going.
		/// We don't want that, so we prefer to Fail.
		/// CoDeSys will skip the download without any confirmation dialog usage.
		/// That is said in the "IOnlineDialog.ShowDialog" API.
		/// There's no need to log clearly in that method (dialog closure), since it is logged in another one, requested to be shown to the user,
		/// that we don't have to change (OnlineDialogApp class).
		/// </summary>
		private static void ShowErrorMessage(string message)
		{
			var fullMessage = StringsLocal.RedundancyLoginConstraints_DownloadCancelled + "\n\n" + message;
			AP.MessageService.Error(fullMessage);

			throw new OperationCanceledException(message);
		}

		private static CpusRedundancyStates GetCpuRedundancyStates()
		{
			// Refreshes the cached states first; CpuRedStates alone could be stale.
			CommunicationServices.Instance.GetCpusRedundancyStates();
			return CommunicationServices.Instance.CpuRedStates;
		}

		private static ClusterCommand GetClusterCommand()
		{
			// Returns null when no ClusterCommand is registered.
			return AP.CommandManager.Commands.OfType<ClusterCommand>().FirstOrDefault();
		}
	}
}
