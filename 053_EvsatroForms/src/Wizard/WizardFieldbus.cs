/*
 * Pairs a fieldbus type with the device data to create for it, and gives a display name through
 * ToString. FieldbusType.None uses a localized string, and the other listed types use fixed names.
 * Any type not in the table displays as an empty string.
 */
using System.Collections.Generic;
using Evsatro.Resources;

namespace Evsatro.Forms.Wizard
{
  public class WizardFieldbus
  {
    /// <summary>
    /// Built again for each instance, so the localized None text is read when the object is
    /// created.
    /// </summary>
    readonly Dictionary<FieldbusType, string> name = new Dictionary<FieldbusType, string>()
    {
      {FieldbusType.None, Strings.WizardForm_None},
      {FieldbusType.ModbusRTUMaster, "Modbus RTU Master"},
      {FieldbusType.ModbusTCPMaster, "Modbus TCP Master"},
      {FieldbusType.ModbusTCPSlave, "Modbus TCP Slave"},
      {FieldbusType.EtherCAT, "EtherCAT"},
      {FieldbusType.EtherCATSoftmotion, "EtherCAT Master SoftMotion"},
      {FieldbusType.CANOpen, "CAN Open Manager"},
      {FieldbusType.CANOpenSoftmotion, "CANopen Manager SoftMotion"},
      {FieldbusType.J1939, "J1939 Manager"},
    }; 

    FieldbusType _type;

    List<NewDeviceData> _deviceData;

    public WizardFieldbus(FieldbusType fieldbusType, List<NewDeviceData> deviceData)
    {
      _type = fieldbusType;
      // The list is stored by reference, so later changes the caller makes to it are visible
      // through DeviceData.
      _deviceData = deviceData;
    }

    public FieldbusType Type
    {
      get { return _type; }
    }

    public List<NewDeviceData> DeviceData
    {
      get { return _deviceData; }
    }

    public override string ToString()
    {
      // The lookup is guarded because not every FieldbusType has to appear in the table.
      if (name.ContainsKey(_type))
      {
        return name[_type];
      }

      return string.Empty;
    }
  }
}
