/*
 * Combines the answers of every plug-in that implements the wizard-feature interface into one
 * result per question. The plug-ins are found and created once, on first use. Each method then
 * merges their replies: boolean checks by AND or OR, the rack limit by minimum, the profile by the
 * first non-blank reply, and the program table by passing it through each plug-in in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ImplementationObject;
using Evsatro.Devices.Wizard;
using Evsatro.Forms.BaseForms.Wizard;
using IWizardObject = CodeBase.Customization.IWizardObject;

namespace Evsatro.Forms.Wizard
{
	/// <summary>
	///     Represents the features that can be added for adding/removing specific wizard pages,
	///     program defaults, constraints, etc.
	/// </summary>
	public class WizardFeatures : IWizardFeatures
	{
		/// <summary>
		/// Built lazily and fixed with ToArray, so plug-in instances are created only once and the
		/// same objects answer every later call.
		/// </summary>
		private readonly Lazy<IEnumerable<IWizardFeatures>> _instances = new Lazy<IEnumerable<IWizardFeatures>>(
			() => ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IWizardFeatures).FullName)
				.Select(id => ComponentManager.Singleton.CreateInstance<IWizardFeatures>(id)).ToArray());

		/// <inheritdoc />
		public bool IsOpenProgram(WizardOptions options)
		{
			// If the identification is null (happens with CmpTargetExpertUserLib test case), then return typically,
			// compatibility filter will happen later.
			if (options?.PlcIdentification == null)
			{
				return true;
			}

			// The non-short-circuit & asks every plug-in; any false reply gives false, and with no
			// plug-ins the seed true is returned.
			return _instances.Value.Select(w => w.IsOpenProgram(options)).Aggregate(true, (a, b) => a & b);
		}

		/// <inheritdoc />
		public bool HasBusExpansionSupport(IDeviceIdentification plcIdentification)
		{
			if (plcIdentification == null)
			{
				return false;
			}

			return _instances.Value.Select(w => w.HasBusExpansionSupport(plcIdentification)).Aggregate(true, (a, b) => a & b);
		}

		/// <inheritdoc />
		public int GetMaximumRacksToPlc(IDeviceIdentification plcIdentification)
		{
			if (plcIdentification == null)
			{
				return 0;
			}

			// The smallest limit wins: replies 4 and 2 give 2. DefaultIfEmpty makes the result 0
			// when no plug-in is registered.
			return _instances.Value.Select(w => w.GetMaximumRacksToPlc(plcIdentification)).DefaultIfEmpty().Min();
		}

		/// <inheritdoc />
		public string ForceProfile(IDeviceIdentification plcIdentification)
		{
			// Plug-ins are asked in discovery order and the lazy query stops at the first
			// non-blank profile; null is returned when none supplies one.
			return _instances.Value.Select(w => w.ForceProfile(plcIdentification)).Where(profile => !string.IsNullOrWhiteSpace(profile))
				.FirstOrDefault();
		}

		/// <inheritdoc />
		public bool HideWizardPage(IDeviceIdentification plcIdentification, IWizardPage wizPage)
		{
			if (plcIdentification == null)
			{
				return false;
			}

			// Any plug-in returning true hides the page; with no plug-ins the page stays shown.
			return _instances.Value.Select(w => w.HideWizardPage(plcIdentification, wizPage)).Aggregate(false, (a, b) => a | b);
		}

		/// <inheritdoc />
		public Dictionary<IWizardObject, IImplementationObjectFactory> OverloadPrograms(IDeviceIdentification plcIdentification,
			Dictionary<IWizardObject, IImplementationObjectFactory> programs)
		{
			if (plcIdentification == null)
			{
				return programs;
			}

			var overloadedPrograms = programs;

			foreach (var instance in _instances.Value)
			{
				// Each plug-in receives the table returned by the one before it, so later plug-ins
				// see earlier changes.
				overloadedPrograms = instance.OverloadPrograms(plcIdentification, overloadedPrograms);
			}

			return overloadedPrograms;
		}
	}
}
