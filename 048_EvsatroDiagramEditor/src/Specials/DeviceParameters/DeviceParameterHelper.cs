/*
 * Holds the device type codes, device ids and parameter ids used by the parameter updaters, plus
 * the write helper they share. Each updater passes a connector predicate and a parameter id to
 * SetValue inside a DeviceEditor modify-and-save callback, and every updater in these files writes
 * through SetValue.
 */
using System;
using System.Collections.Generic;
using CodeBase.Objects;
using CodeObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Specials.DeviceParameters
{
	public static class DeviceParameterHelper
	{
		public const int EthernetAdapterType = 110; //DeviceModuleType.Ethernet
		public const int ModbusInterfaceType = 43611; //DeviceModuleType.Serial
		public const int ModbusInterfaceConModuleType = 92; //DeviceModuleType.ConModule
		public const string ModbusInterfaceId = "160E E003"; //ModbusRtu ModBus-Adapter (RS232/RS422/RS485) 160Eh 0003h
		public const int EthernetAdapterCategory = 111; //DeviceModuleType.CatEthernetAdp
		public const string ModbusTcpMasterId = "0000 0003"; //ModbusTcpMaster
		public const int ModbusTcpMasterType = 88; //device DeviceModuleType.ProtModbus
		public const string ModbusComPortId = "0000 0002"; //ModbusComPort
		public const int ModbusComPortType = 90; //device DeviceModuleType.ProtModbusMaster 
		public const long ParameterEthernetAdapterIPAddress = 0; //ip
		public const long ParameterEthernetAdapterSubnetMask = 1; //subnet
		public const long ParameterEthernetAdapterGateway = 2; //gateway
		public const long ParamEthernetNetworkInterfaceName = 12; //hostinterfacealias
		public const long ParamEthernetNetworkInterfaceNameUnicode = 10; //hostinterfacealiasunicode  
		public const long ParameterEthernetAdapterAdjustOperatingSystem = 13; //addnetif
		public const long ParameterEthercatMasterSlaveAutoRestart = 805392384; //slaveautorestart
		public const long ParameterModbusInterfaceBaudRate = 9200; //baudrate
		public const long ParameterModbusInterfaceParity = 9202; //parity
		public const long ParameterModbusInterfaceStopBits = 9204; //stopbits
		public const long ParameterModbusTcpMasterAutoReconnect = 9002; //hostautoreconnect
		public const long ParameterModbusComPortAutoReconnect = 9005; //hostautoreconnect
		public const string ModbusTcpMasterInterface = "Common.ModbusTCPMaster";
		/// <summary>
		/// Translates a numeric parity code into the quoted literal stored on the Modbus interface
		/// connector, so "2" becomes "'EVEN'". Any other key makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<string, string> ParityList = new Dictionary<string, string>
		{
			{"0", "'NONE'"},
			{"1", "'ODD'"},
			{"2", "'EVEN'"}
		};

		public static void SetValue(DeviceEditor deviceEditor, Func<IConnector, bool> selectConnector, long parameterId, string parameterValue)
		{
			// A null value is skipped rather than written, so the parameter keeps its current
			// value. An empty string is still written.
			if (parameterValue != null)
			{
				deviceEditor[selectConnector, parameterId] = parameterValue;
			}
		}
	}
}
