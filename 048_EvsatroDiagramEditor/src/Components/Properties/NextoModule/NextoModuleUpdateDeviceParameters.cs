/*
 * Keeps a NextoModule description intact when a device parameter update flips the description
 * parameter's Download flag. With Download set, the value is stored in single quotes.
 * StartUpdateParameters clears the saved text. MergeParameter captures the old description
 * unquoted. EndUpdateParameters writes it back through SetDescription, which quotes it to match
 * the new parameter.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Components.Properties.NextoModule
{
    [TypeGuid("{C9CA6422-9684-4B22-85D3-3B8CDF9B327C}")]
    internal class NextoModuleUpdateDeviceParameters : IUpdateDeviceParametersFactory
    {
        private String? nextoModuleDescription = null;


        public Boolean GetMatch(IDeviceObject deviceObject, IConnector connector) => 
            NextoModuleHelper.IsDescriptionConnector(deviceObject, connector);


        public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector) => 
            nextoModuleDescription = null;


        public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
            // Null means no merge saw a Download change, so the updated value is left as is.
            if (nextoModuleDescription is null)
                return;

            NextoModuleHelper.SetDescription(NextoModuleHelper.GetDescriptionParameter(connector), nextoModuleDescription);
            // Cleared so a later update on this factory instance cannot write a stale description.
            nextoModuleDescription = null;
        }


        public Boolean AddParameter(IParameterSet paramset, IParameter newparam) => true;


        /// <summary>
        /// Example: old value 'Pump A' with Download true and new Download false saves Pump A,
        /// which EndUpdateParameters writes back unquoted; with equal Download flags nothing is
        /// saved.
        /// </summary>
        public Boolean MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
        {
            if (oldparam.Id == NextoModuleHelper.DescriptionParameterId &&
                oldparam.Download != newparam.Download)
            {
                nextoModuleDescription = NextoModuleHelper.GetDescription(oldparam);
            }
            return true;
        }
    }
}
