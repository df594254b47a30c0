/*
 * Collects IEC variable references from a device's I/O mapping. The extension overload reads the
 * device's meta object and parameters and passes them to the second overload, which lazily yields
 * one reference per input or output channel parameter. Each reference is built by
 * CreateIecVariableRef, whose range length comes from GetCountRangeForVariable.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;

  using CodeObject;
  using _3S.ElreVia.DeviceObject;
  using _3S.ElreVia.Core.Objects;
  using NetExtensions;
  using Evsatro.Utilities.IecVar;
  using Evsatro.Resources;
  using Evsatro.Utilities;
  using CodeBase.Utils;
  using System.Linq;

  /// <summary>
  /// Helper for a <see cref="DeviceDataBase"/>.
  /// </summary>
  public static class DeviceDataBaseHelper
  {
    /// <summary>
    /// Returns all IueVariables of the <paramref name="deviceObject"/>.
    /// </summary>
    /// <param name="deviceObject">
    /// The device object.
    /// </param>
    /// <returns>List of all IueVariables of the <paramref name="deviceObject"/>.</returns>
    public static IEnumerable<IecVariableRef> GetAllIecVariables(
      this IDeviceObject deviceObject)
    {
      // A null device gives an empty sequence instead of throwing.
      if (deviceObject == null)
      {
        return Enumerable.Empty<IecVariableRef>();
      }

      IMetaObject metaObject = deviceObject.MetaObject;
      IEnumerable<IParameter> parameters = DeviceUtil.GetParameters(deviceObject);

      return GetAllIecVariables(metaObject, parameters);
    }

    /// <summary>
    /// Returns all IecVariables of the <paramref name="parameters"/>.
    /// </summary>
    /// <param name="metaObject">
    /// The meta object of the parent device object.
    /// </param>
    /// <param name="parameters">
    /// The parameters which contain the adresses of the Io Mapping.
    /// </param>
    /// <returns>List of <see cref="IecVariableRef"/>.</returns>
    public static IEnumerable<IecVariableRef> GetAllIecVariables(
      IMetaObject metaObject, 
      IEnumerable<IParameter> parameters)
    {
      // The method is an iterator, so this check runs only when enumeration starts, not when the
      // method is called.
      Contracts.RequireArgNotNull(parameters, "parameters");

      foreach (var parameter in parameters)
      {
        // Parameters with any channel type other than Input or Output yield nothing.
        switch (parameter.ChannelType)
        {
          // Inputs are read-only, may share reading and deny sharing writes.
          case ChannelType.Input:
            yield return
              CreateIecVariableRef(
                parameter, 
                Access.Read,
                ShareOption.ReadWrite, 
                ShareOption.Deny,
                Strings.DeviceDataBase_DataInput,
                metaObject);
            break;

          // Outputs mirror inputs: write access, with shared reading denied and shared writing
          // allowed.
          case ChannelType.Output:
            yield return
              CreateIecVariableRef(
                parameter,
                Access.Write,
                ShareOption.Deny,
                ShareOption.ReadWrite,
                Strings.DeviceDataBase_DataOutput,
                metaObject);
            break;
        }
      }
    }

    private static IecVariableRef CreateIecVariableRef(
      IParameter parameter,
      Access access,
      ShareOption shareRead,
      ShareOption shareWrite,
      string fieldName,
      IMetaObject metaObject)
    {
      // A null meta object throws only once the first input or output parameter is reached, so a
      // sequence without such parameters completes without error.
      if (metaObject == null)
      {
        throw new InvalidOperationException("MetaObject was not provided.");
      }

      string address = parameter.IoMapping.IecAddress;

      IecVariable variable = new IecVariable(parameter.IoMapping.IecAddress);

      // The range starts at the parameter's mapped IEC address and spans the count worked out for
      // that variable and parameter.
      IecVariableRange variableRange = new IecVariableRange(
        variable,
        GetCountRangeForVariable(variable, parameter));

      Guid deviceGuid = metaObject.ObjectGuid;

      string name = metaObject.Name;

      return new IecVariableRef(
        variableRange,
        access,
        shareRead,
        shareWrite,
        deviceGuid,
        Guid.Empty,
        name,
        fieldName);
    }

    internal static int GetCountRangeForVariable(IecVariable iecVariable, IParameter parameter)
    {
      // A bit address whose base type is BOOL always spans exactly 1; any other combination takes
      // its count from the parameter's bit size.
      if (iecVariable.IsBit && parameter.BaseType == "BOOL")
      {
        return 1;
      }

      return CoDeSysDeviceHelper.GetCountRange(iecVariable, parameter.GetBitSize());
    }
  }
}
