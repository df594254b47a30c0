/*
 * Supplies the base task verifier with the task names "MainTask" and "Configuration" and two
 * task-name prefixes to accept. The check runs only when cluster redundancy is enabled for the
 * finder's reference stub.
 */
using CdsObjectsHelper.Verifications;
using Evsatro.Devices.Configurations.Helpers;
using CodeBase.Verifiers;
using _3S.ElreVia.Core.Components;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Verifications.MainTask
{
	using IVerifyContext = CdsObjectsHelper.Verifications.IVerifyContext;
	[TypeGuid("{D7DC8469-DCA9-41CB-B4C9-F246EBD991B9}")]
	public class ClusterRedundantProjectTasksVerifier : RedundantProjectTasksVerifiers
	{
		private const string PIDTaskPrefix = "ATPid11efa6fa_";
		const string ModbusTaskPrefix = "ATModbus";
		/// <summary>
		/// Each access builds a new list.
		/// </summary>
		public override List<string> AllowedTasks => new() { "MainTask", "Configuration" };

		public override List<string> AllowedTaskPrefixes => new() { PIDTaskPrefix, ModbusTaskPrefix };

		public override bool ShouldRunVerification(IVerifyContext context)
			=> RedundancyHelper.IsClusterRedundantEnabledFrom(context.Finder.ReferenceStub);
	}
}
