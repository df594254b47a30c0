/*
 * Before each compile where verification is allowed, this verifier stubs the application named by
 * the compile event, loads its devices through a DeviceAdapter limited to the listed binding
 * types, and runs the adapter's verifier on each loaded device.
 */
namespace Evsatro.DiagramEditor
{
    using System;
    using System.Collections.Generic;

    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;

    using CodeBase.DeviceBinding;
    using CodeObject;

    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
    using Evsatro.DiagramEditor.Components.Ethernet.Bindings;

    [TypeGuid("{E4BB9E77-20D8-479E-8C60-139B5BBF0590}")]
    [SystemInterface("Evsatro.DiagramEditor.ProjectConstraintsVerifierBinding")]
    public class ProjectConstraintsVerifierBinding : CodeBase.BaseProjectConstraintsVerifier
    {
        /// <summary>
        /// List of device bindings to be verified.
        /// </summary>
        private readonly List<Type> bindingsToVerify = new List<Type>
        {
            typeof(EthConnectorBinding),
            typeof(Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.XF3xxIoFastInputsBinding),
        };

        /// <summary>
        /// The on before compile.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            // AllowVerify comes from the base class; when it is false, the method returns before
            // any stub is built or device is checked.
            if (!AllowVerify)
            {
                return;
            }

            // The stub is built from the application GUID in the compile event, so only that
            // application's devices are checked.
            var appStub = Stubber.ToStub(AP.PrimaryProject, e.ApplicationGuid);

            // The adapter receives bindingsToVerify, so only the two binding types listed there
            // are verified; adding a type to that list widens the check.
            DeviceAdapter da = new DeviceAdapter(this.bindingsToVerify);

            foreach (var d in da.LoadDevicesFrom(appStub, false, true))
            {
                da.Verifier(d, true);
            }
        }
    }
}
