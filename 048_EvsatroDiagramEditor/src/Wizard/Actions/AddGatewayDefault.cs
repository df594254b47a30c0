/*
 * Wizard action that registers one default gateway when the online manager has none: it looks up
 * the driver stored under TcpDriverGuid and adds a gateway named Gateway-1 with parameters freshly
 * created by that driver.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions;

using System;

using CommunityToolkit.Diagnostics;

using _3S.ElreVia.Core.Online;

using NextoSystem.Wizard.Actions;

internal class AddGatewayDefault : INextoSystemTargetWizardAction
{
    internal static readonly Guid TcpDriverGuid = new ("{1a8061b1-cbef-4374-910e-34758a8b914c}");
    private readonly IOnlineManager8 onlineManager;

    public AddGatewayDefault(IOnlineManager8 onlineManager)
    {
        Guard.IsNotNull(onlineManager);

        this.onlineManager = onlineManager;
    }

    /// <inheritdoc />
    public void Execute()
    {
        IGateway[] gateways = this.onlineManager.GetGateways();
        // A null list or any existing gateway ends the action, so repeated runs never add a second
        // default gateway.
        if (gateways is null || gateways.Length > 0)
        {
            return;
        }

        // A missing driver, or one that is not an IGatewayDriver2, also ends the action without
        // adding anything.
        if (this.onlineManager.GetGatewayDriver(TcpDriverGuid) is not IGatewayDriver2 driver)
        {
            return;
        }

        IGatewayParams gatewayParams = driver.CreateParams();

        this.onlineManager.AddGateway("Gateway-1", driver.DriverGuid, gatewayParams);
    }
}
