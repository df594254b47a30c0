/*
 * View model for the slave's settings. LoadData fills it from the connector's parameter set, and
 * setters raise property-change notifications. SaveData writes parameters 100 to 103 back and, for
 * non-modular stations, resizes the input and output assemblies. The baudrate list, size arrays
 * and modular flag load only on the first LoadData, while later calls refresh just the address,
 * baudrate and lengths. The indexer implements IDataErrorInfo validation of the address.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorProfibusSlave.Util;
using System.ComponentModel;

namespace _3S.ElreVia.DeviceEditorProfibusSlave
{
	class DPSlaveDeviceConfig : AbstractViewModel, IDataErrorInfo
	{
		private Int32 _nAddress;	
		private UInt32 _nBaudrate;
		private UInt16 _nMaxInputLen;
		private UInt16 _nMaxOutputLen;

		private List<ExtEnumerationValue<uint>> _supportedBaudrates;
		private UInt16[] _inputSizes;
		private UInt16[] _outputSizes;
		private Boolean _modularStation;
		
		/// <summary>
		/// Set on the first LoadData. From then on, the one-time fields are not read again even if
		/// their parameters change.
		/// </summary>
		private bool _bInit = false;
		
		public Int32 Address
		{
			get { return this._nAddress; }
			set
			{
				this._nAddress = value;
				this.NotifyPropertyChanged("Address");
            }
		}

		public UInt32 Baudrate
		{
			get { return this._nBaudrate; }
			set
			{
				this._nBaudrate = value;
				this.NotifyPropertyChanged("Baudrate");
			}
		}
		
		public UInt16 MaxInputLen
		{
			get { return this._nMaxInputLen; }
			set
			{
				this._nMaxInputLen = value;
				this.NotifyPropertyChanged("MaxInputLen");
			}
		}
		
		public UInt16 MaxOutputLen
		{
			get { return this._nMaxOutputLen; }
			set
			{
				this._nMaxOutputLen = value;
				this.NotifyPropertyChanged("MaxOutputLen");
			}
		}
		
		public List<ExtEnumerationValue<uint>> SupportedBaudrates
		{
			get { return this._supportedBaudrates; }
			private set
			{
				this._supportedBaudrates = value;
				this.NotifyPropertyChanged("SupportedBaudrates");
			}
			
		}

		/// <summary>
		/// Only changes to parameters 100 to 103 ask for a reload. A change to 104, 105 or 106 does
		/// not refresh the one-time fields.
		/// </summary>
		public override bool CheckReload(Object sender, ParameterChangedEventArgs e)
		{
			switch (e.Parameter.Id)
			{
				case 100:
				case 101:
				case 102:
				case 103:
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Stays null if parameter 104 did not exist at the first LoadData. The same applies to
		/// OutputSizes with parameter 105.
		/// </summary>
		public UInt16[] InputSizes
		{
			get { return this._inputSizes; }
		}
		
		public UInt16[] OutputSizes
		{
			get { return this._outputSizes; }
		}
		
		/// <summary>
		/// The private setter raises no change notification, unlike the other settable properties.
		/// </summary>
		public Boolean ModularStation
		{
			get { return this._modularStation; }
			private set { this._modularStation = value; }
		}
		


        public override void LoadData(IConnector con)
		{
			ParameterSetAdapter parSetAdapter = new ParameterSetAdapter(con.HostParameterSet as IParameterSet2);
			
			
			// load init data:
			if (!this._bInit) 
			{
				this._bInit = true;

                // Load the supported baudrates
                ExtEnumerationValue<uint>[] arrBaudrates = parSetAdapter.ReadEnumeration<UInt32>(101).EnumValues;
                this.SupportedBaudrates = new List<ExtEnumerationValue<uint>>(arrBaudrates);

                // Load InputSizes
                ArrayParameter<UInt16> inputParameter = parSetAdapter.ReadArray<ushort>(104);
                if(inputParameter.Exists)
                    this._inputSizes = (ushort[])inputParameter;

                // Load OutputSizes
                ArrayParameter<UInt16> outputParameter = parSetAdapter.ReadArray<ushort>(105);
                if (outputParameter.Exists)
                    this._outputSizes = (ushort[])outputParameter;
				if (con.HostParameterSet.GetParameter(106) != null)
				{
					// the station type was not properly set to modular/Compact during device creation. thus there is a parameter present:
					this.ModularStation = parSetAdapter.ReadBool(106).BooleanValue;
				} else {
					this.ModularStation = false;
				}
			}
			// The address is read as an int and assigned through the property, so the change
			// notification fires on every load.
			int address = parSetAdapter.ReadNumber<int>(100).NumericValue;
			this.Address = address;
			
			
            // Load new data - here the ushort with byte type is causing trouble, 
            // so we have to read it as int, so that we can convert it to ushort
            this.Baudrate = parSetAdapter.ReadNumber<UInt32>(101).NumericValue;
			this.MaxInputLen = parSetAdapter.ReadNumber<UInt16>(102).NumericValue;
			this.MaxOutputLen = parSetAdapter.ReadNumber<UInt16>(103).NumericValue;

		}

		/// <summary>
		/// Writes the same parameters that LoadData reads. Only a non-modular station has its I/O
		/// assembly resized to the saved lengths.
		/// </summary>
		public override void SaveData(IConnector con)
		{
			ParameterSetAdapter parSetAdapter = new ParameterSetAdapter(con.HostParameterSet as IParameterSet2);
			parSetAdapter.Write(100, this.Address);
			parSetAdapter.Write(101, this.Baudrate);
			parSetAdapter.Write(102, this.MaxInputLen);
			parSetAdapter.Write(103, this.MaxOutputLen);
			
			if (!this.ModularStation)
				this.AdjustIOAssemblySize(con);
		}
		
		/// <summary>
		/// Sizes the input assembly with MaxInputLen on a read channel labelled "IB", and the
		/// output assembly with MaxOutputLen on a write channel labelled "QB". Nothing happens when
		/// the parameter set is not an IParameterSet2. UpdateSlave calls this right after LoadData,
		/// so the freshly loaded lengths are used.
		/// </summary>
		internal void AdjustIOAssemblySize(IConnector con)
		{
			IParameterSet2 ps2 = con.HostParameterSet as IParameterSet2;
			if (ps2 != null)
			{
			    IOParameterUtil.AdjustIOAssemblySize(ps2, this.MaxInputLen, ChannelType.Read, "local:TBitFieldByte", "IB");
			    IOParameterUtil.AdjustIOAssemblySize(ps2, this.MaxOutputLen, ChannelType.Write, "local:TBitFieldByte", "QB");
			}
		}

		public string Error
		{
            // An empty string means there is no object-level error; only per-property checks
            // exist.
            get { return string.Empty; }
		}

		/// <summary>
		/// Only Address is validated. Values 0 or 127 return the range message formatted with 1 and
		/// 126, while 1 through 126, or any other column name, return an empty string.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
                if (columnName == "Address") {
                    if (Address < 1 || Address > 126) {
					    return string.Format(Util.Res.ErrorValueNotInRange, 1, 126);
                    }
				}
                return string.Empty;
			}
		}
	}
}
