/*
 * In redundant projects, reports OPC UA use in two places before compile. The first is a symbol
 * configuration with OPC UA support turned on. The second is any communication protocol object
 * among the PLC objects. Non-redundant projects are not checked.
 */
namespace Evsatro.DiagramEditor.Verifications
{
	using System.Globalization;
	using System.Linq;

	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.Objects;

	using _3S.ElreVia.CommunicationManager;

	using CodeObject;

	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Resources;

	using _3S.ElreVia.SymbolConfigObject;

	/// <summary>
	///  Verifies that the OPC UA according to the following two conditions:
	///  
	///  1. OPC UA in NX symbol configuration is not supported in redundant project.
	///  2. If the project is redundant, OPC UA is not allowed in communication manager.
	/// </summary>
	[TypeGuid("{D254C0D5-83AE-46D3-9B3F-8B074B486C17}")]
	public class OpcUaConstraintsVerifier : IProjectVerifier
	{
		private IVerifier verifier;

		public void VerifyAfterCompile(IVerifier verifier)
		{

		}

		public void VerifyBeforeCompile(IVerifier verifier)
		{
			this.verifier = verifier;

			VerifyOpcUaInRedundantProject();
		}

		private void VerifyOpcUaInRedundantProject()
		{
			var applicationStub = verifier.Context.ApplicationStub;
			// Both checks below run only when the application is redundant.
			if (!applicationStub.IsRedundantFrom())
			{
				return;
			}
			
			VerifySymbolConfiguration(applicationStub);

			VerifyOpcUaCommunication(applicationStub);
		}

		private void VerifySymbolConfiguration(IMetaObjectStub referenceStub)
		{
			// Only the first symbol configuration found is checked. The ?. and the null test below
			// also cover the case where there is no symbol configuration.
			var symbolConfig = referenceStub
				.GetPlcObjectsFrom()
				.FirstOrDefault(stub => stub.IsType<ISymbolConfigObject>())?
				.To<ISymbolConfigObject6>();
			
			if (symbolConfig != null && symbolConfig.SupportOPCUA)
			{
				var message = string.Format(CultureInfo.InvariantCulture, Strings.OpcUaVerifier_SymbolConfiguration);
				// The error is attached to the symbol configuration's own object.
				verifier.NotifyError(symbolConfig.MetaObject.ObjectGuid, message as string);
			}
		}

		private void VerifyOpcUaCommunication(IMetaObjectStub referenceStub)
		{
			// The object's presence alone is enough to report; its settings are not read.
			var communicationManger = referenceStub
				.GetPlcObjectsFrom()
				.FirstOrDefault(stub => stub.IsType<ICommunicationProtocolObject>());

			if (communicationManger != null)
			{
				var message = string.Format(CultureInfo.InvariantCulture, Strings.OpcUaVerifier_CommunicationManager);
				verifier.NotifyError(communicationManger.ObjectGuid, message);
			}
		}
	}
}
