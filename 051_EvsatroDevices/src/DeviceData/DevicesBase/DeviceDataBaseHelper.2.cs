using System;
using System.Collections.Generic;
using System.Linq;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using CodeBase;
using CodeBase.Utils;

using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Builds the IEC variable references that a device's I/O channels occupy.
    /// </summary>
    public static class DeviceDataBaseHelper
    {
        #region PUBLIC METHODS

        /// <summary>
        /// Gets all iec variables (in the I/O configuration) for the given device object.
        /// </summary>
        /// <param name="deviceObject">Device object to get iec variables from.</param>
        /// <returns>List of iec variables.</returns>
        public static IEnumerable<IecVariableRef> GetAllIecVariables(IDeviceObject deviceObject)
        {
            // A null device gives an empty sequence instead of throwing.
            if (deviceObject == null)
            {
                return Enumerable.Empty<IecVariableRef>();
            }

            IMetaObject metaObject = deviceObject.MetaObject;
            IEnumerable<IParameter> parameters = DeviceUtil.GetParameters(deviceObject);

            return GetAllIecVariables(metaObject, parameters);
        }// method: GetAllIecVariables

        /// <summary>
        /// Gets all iec variables for the given parameter collection and meta object.
        /// </summary>
        /// <param name="metaObject">Meta object to get iec variable ref for.</param>
        /// <param name="parameters">Parameters to get iec variable refs from.</param>
        /// <returns>Collection of iec variable refs for the given arguments.</returns>
        public static IEnumerable<IecVariableRef> GetAllIecVariables(IMetaObject metaObject, IEnumerable<IParameter> parameters)
        {
            // This is an iterator method, so this null check and every later step run only when
            // the result is first enumerated, not at the call.
            NetExtensions.Contracts.RequireArgNotNull(parameters, @"parameters");

            foreach (IParameter parameter in parameters)
            {
                // Only input and output channels produce references; all other channel types are
                // skipped. Inputs are read-only with exclusive read sharing; outputs are
                // write-only with exclusive write sharing.
                if (parameter.ChannelType == ChannelType.Input)
                {
                    yield return GetIecVariableRef(metaObject, parameter, Access.ReadOnly, ShareOption.Exclusive, ShareOption.None, Evsatro.Resources.Strings.DeviceDataBase_DataInput);
                }
                else if (parameter.ChannelType == ChannelType.Output)
                {
                    yield return GetIecVariableRef(metaObject, parameter, Access.WriteOnly, ShareOption.None, ShareOption.Exclusive, Evsatro.Resources.Strings.DeviceDataBase_DataOutput);
                }
            }
        }// method: GetAllIecVariables

        private static IecVariableRef GetIecVariableRef(IMetaObject metaObject, IParameter parameter, Access access, ShareOption shareRead, ShareOption shareWrite, string fieldName)
        {
            // Throws only when an input or output parameter is met. A null meta object with no I/O
            // parameters yields nothing without error.
            if (metaObject == null)
            {
                throw new System.InvalidOperationException(@"MetaObject was not provided.");
            }

            IecVariable iecVariable = new IecVariable(parameter.IoMapping.IecAddress);
            IecVariableRange range = new IecVariableRange(iecVariable, GetCountRange(iecVariable, parameter));
            Guid treeObjectGuid = metaObject.ObjectGuid;
            string treeObjectName = metaObject.Name;
            return new IecVariableRef(range, access, shareRead, shareWrite, treeObjectGuid, Guid.Empty, treeObjectName, fieldName);
        }// method: GetIecVariableRef

        internal static int GetCountRange(IecVariable iecVariable, IParameter parameter)
        {
            // A BOOL at a bit address always spans exactly 1. Every other case takes its count
            // from the parameter's bit size.
            if (iecVariable.IsBit && parameter.BaseType == @"BOOL")
            {
                return 1;
            }

            return CoDeSysDeviceHelper.GetCountRange(iecVariable, parameter.GetBitSize());
        }
        #endregion PUBLIC METHODS
    }// class: DeviceDataBaseHelper
}
