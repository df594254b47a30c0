/*
 * Checks the Profinet heads of the application before compile. Each check looks up all head
 * devices and reads their connector parameters by id and sub-element name. It reports an error per
 * head for three conditions: a data cycle too long for the send clock and reduction ratio, rack
 * modules that need more power than they supply, and more submodules than the head's description
 * file allows. The verifier is stored in a field first, so the checks run in the order listed in
 * VerifyBeforeCompile. Three further helpers test MRP and RSTP rules for a dual-port controller
 * against configuration options.
 */
namespace Evsatro.DiagramEditor.Verifications
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Xml;

	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.DeviceObject;

	using CodeObject;

	using Evsatro.Devices;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Devices.Products;
	using Evsatro.DiagramEditor;
	using Evsatro.Utilities;
	using StringsDiagramEditor = Evsatro.DiagramEditor.StringsLocal;
	using StringsResources = Evsatro.Resources.Strings;

	[TypeGuid("{32C77C87-FFAE-4ED3-8B8D-333098F4CE5A}")]
		public partial class ProfinetConstraintsVerifier : IProjectVerifier
	{
		/// <summary>
		/// Assigned in VerifyBeforeCompile before any check runs; every helper reports through it.
		/// </summary>
		private IVerifier verifier;
		
		public void VerifyBeforeCompile(IVerifier verifier)
		{
			this.verifier = verifier;
			var referenceStub = this.verifier.Context.ApplicationStub;

			VerifyProfinetInNetConnectorsWithSwitchMode(referenceStub);
			VerifyProfinetReductionRatioFrom(referenceStub);
			VerifyProfinetRacksCurrentConsumptionFrom(referenceStub);
			VerifyProfinetHeadSubmoduleCountFrom(referenceStub);
		}

		public void VerifyAfterCompile(IVerifier verifier)
		{

		}
		
		private void VerifyProfinetReductionRatioFrom(IMetaObjectStub referenceStub)
		{
			var profinetHeads = referenceStub.GetDevicesByCategoryFrom(CodeObject.Devicer.ProfinetHeadDeviceCategory);
			foreach (var profinetHead in profinetHeads)
			{
				var profinetConnector = profinetHead.GetConnector(CodeObject.Devicer.ProfinetConnectorCategory);
				var generalParameters = ParameterHelper.GetConnectorParameter(512, profinetConnector);
				// SendClock is scaled by 1/32 and truncated. For example, SendClock 128 gives 4;
				// with ReductionRatio 512 the product is 2048, and 3 × 2048 = 6144 exceeds 1920,
				// so an error is reported. SendClock 32 with ratio 16 gives 16, and 48 passes.
				var sendClock = (int)(int.Parse(generalParameters.SubElements["SendClock"].Value, CultureInfo.InvariantCulture) * 0.03125);
				var reductionRatio = int.Parse(generalParameters.SubElements["ReductionRatio"].Value, CultureInfo.InvariantCulture);
				var dataCycleMS = sendClock * reductionRatio;
				
				if (3 * dataCycleMS > 1920)
				{
					verifier.NotifyError(profinetHead.MetaObject.ObjectGuid,
						StringsDiagramEditor.ProfinetHead_ReductionRatioNotSupported);
				}
			}
		}
		
		private void VerifyProfinetRacksCurrentConsumptionFrom(IMetaObjectStub referenceStub)
		{
			var profinetHeads = referenceStub.GetDevicesByCategoryFrom(CodeObject.Devicer.ProfinetHeadDeviceCategory);
			foreach (var profinetHead in profinetHeads)
			{
				var rackDataBase = profinetHead.GetRack();
				// Heads without a rack are skipped.
				if (rackDataBase == null)
				{
					continue;
				}
				
				var maxPowerSupply = rackDataBase.Consumption;
				var modules = rackDataBase.Modules;

				// Positive module values count as supply and negative ones as demand; the rack's
				// own Consumption is added to the demand before taking the absolute value. For
				// example, modules +1000, −300 and −500 with rack −100 give a supply of 1000 and a
				// need of 900, which passes.
				var modulesPower = modules.Select(module => module.Consumption);
				var totalPowerSupply = modulesPower.Where(consumption => consumption > 0).Sum();
				var totalPowerNeeded = Math.Abs(modulesPower.Where(consumption => consumption < 0).Sum() + maxPowerSupply);

				if (totalPowerNeeded > totalPowerSupply)
				{
					// The message names the head as "Parent: Head", and the error is attached to
					// the head.
					var profinetHeadStub = profinetHead.ToStub();
					var path = string.Format(CultureInfo.InvariantCulture, "{0}: {1}",
						profinetHeadStub.GetParent().Name,
						profinetHeadStub.Name);

					string error = string.Format(CultureInfo.InvariantCulture, StringsResources.RackDataBase_ConsumptionOverflow,
						path, totalPowerNeeded, totalPowerSupply);
					verifier.NotifyError(profinetHeadStub.ObjectGuid, error);
				}
			}
		}

		private void VerifyProfinetHeadSubmoduleCountFrom(IMetaObjectStub referenceStub)
		{
			// Finds the additional file whose key matches "NativeDeviceDescription" ignoring case,
			// reads it as XML, and returns the first NumberOfSubmodules attribute in document
			// order that parses as an int. It returns −1 when there is no file list, no matching
			// key or no such attribute.
			int GetMaxNumberOfSubmodules(IDeviceObject profinetHeadDevice)
			{
					var fileRefs = profinetHeadDevice.DeviceInfo.AdditionalFiles;
					var configFileName = fileRefs?
						.FileRefKeys.Where(fileKey => fileKey.Equals(
							"NativeDeviceDescription",
							StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

					// When AdditionalFiles is null, configFileName is null too, so fileRef stays
					// null and the function falls through to −1.
					var fileRef = configFileName != null ? fileRefs[configFileName] : null;
					if (fileRef != null)
					{
						using (Stream stream = fileRef.OpenFileStream())
						{
							var readerSettings = new XmlReaderSettings
							{
								IgnoreComments = true,
								IgnoreWhitespace = true,
							};

							using (var reader = XmlReader.Create(stream, readerSettings))
							{
								while (reader.Read())
								{
									int numberOfSubmodules;
									if (int.TryParse(reader.GetAttribute("NumberOfSubmodules"), out numberOfSubmodules))
									{
										return numberOfSubmodules;
									}
								}
							}
						}
					}

					return -1;
			}
			
			var profinetHeads = referenceStub.GetDevicesByCategoryFrom(CodeObject.Devicer.ProfinetHeadDeviceCategory);
			foreach (var profinetHead in profinetHeads)
			{
				var maxNumberOfSubmodules = GetMaxNumberOfSubmodules(profinetHead);
				// A head whose limit cannot be read is not checked.
				if (maxNumberOfSubmodules == -1)
				{
					continue;
				}

				var profinetConnector = profinetHead.GetConnector(CodeObject.Devicer.ProfinetConnectorCategory);
				var profinetHeadSubmodulesCount = int.Parse(ParameterHelper.GetConnectorParameter(513, profinetConnector)
					.SubElements["NumberOfSubModules"].Value, CultureInfo.InvariantCulture);

				// Modules whose Profinet-in connector has no parameter 513 are dropped by the null
				// filter and add nothing to the total.
				var modulesSubmodulesCount = profinetHead.GetModules()
					.Select(module => module.GetConnector(CodeObject.Devicer.ProfinetInConnectorCategory))
					.Select(connector => ParameterHelper.GetConnectorParameter(513, connector))
					.Where(param => param != null)
					.Select(param => param.SubElements["NumberOfSubModules"].Value)
					.Select(submodulesCount => int.Parse(submodulesCount, CultureInfo.InvariantCulture));

				// Head and module counts are added; for example, head 2 with modules 3 and 4 gives
				// 9, which exceeds a limit of 8 and is reported with both numbers.
				var currentCount = profinetHeadSubmodulesCount + modulesSubmodulesCount.Sum();
				if (currentCount > maxNumberOfSubmodules)
				{
					var profinetHeadStub = profinetHead.ToStub();
					var path = string.Format(CultureInfo.InvariantCulture, "{0}: {1}",
						profinetHeadStub.GetParent().Name,
						profinetHeadStub.Name);

					var error = string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.ProfinetHead_SubmoduleLimitExceeded,
						path, maxNumberOfSubmodules, currentCount);
					verifier.NotifyError(profinetHeadStub.ObjectGuid, error);
				}
			}
		}

		private void VerifyProfinetDualPortMrpProtection(IMetaObjectStub profinetDualPort, IMetaObjectStub conn)
		{
			// Reports against conn when the option forbids MRP without Profinet and no dual-port
			// controller is given.
			if (!ConfigurationOptions.AllowMrpWithoutProfinet.Value && profinetDualPort == null)
			{
				string error = string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.ProfinetConstraintsVerifier_MrpProtectionError,
					"PN-Controller Dual-port", conn.Name);
				verifier.NotifyError(conn.ObjectGuid, error);
			}
		}

		private void VerifyProfinetDualPortMrpDomain(IMetaObjectStub profinetDualPort)
		{
			if (profinetDualPort == null)
			{
				return;
			}

			var profinetDualPortConnector = profinetDualPort.To<IDeviceObject>().GetConnector(CodeObject.Devicer.ProfinetOutConnectorCategory);
			var generalParameters = ParameterHelper.GetConnectorParameter(1280, profinetDualPortConnector);
			// The controller counts as an MRP domain child only if a host parameter's visible name
			// is "MRP_Data", ignoring case. A missing parameter 1280 also raises the error.
			var isMrpDomainChild = profinetDualPortConnector.HostParameterSet
				.Cast<IParameter>()
				.Any(parameter => parameter.VisibleName.Equals("MRP_Data", StringComparison.OrdinalIgnoreCase));
			if (generalParameters == null || !isMrpDomainChild)
			{
				string error = string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.ProfinetConstraintsVerifier_MrpDomainError,
					"PN-Controller Dual-port");
				verifier.NotifyError(profinetDualPort.ObjectGuid, error);
			}
		}

		private void VerifyProfinetDualPortRstp(IMetaObjectStub profinetDualPort, IMetaObjectStub conn)
		{
			// The reverse of the MRP protection check: here the presence of a dual-port controller
			// is reported when the option forbids RSTP together with Profinet.
			if (!ConfigurationOptions.AllowRstpWithProfinet.Value && profinetDualPort != null)
			{
				string error = string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.ProfinetConstraintsVerifier_RstpProtectionError,
					"PN-Controller Dual-port", conn.Name);
				verifier.NotifyError(profinetDualPort.ObjectGuid, error);
			}
		}
	}
}
