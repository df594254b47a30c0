using System;
using System.Collections;
using System.Globalization;
using System.Text;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Communication;

namespace Evsatro.DiagramEditor.Cluster
{
	/// <summary>
	/// Class to make CluConfService and excute online command writting on target.
	/// </summary>
	public class CluConfService : ICustomService
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets Optyion code
		/// </summary>
		public int OptCode
		{
			get => _optCode;

			set => _optCode = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsWrite or not.
		/// </summary>
		public bool IsWrite
		{
			get => _isWrite;

			set => _isWrite = value;
		}

		/// <summary>
		/// Gets or sets Ip Address of current SubNet
		/// </summary>
		public string IpTextSubNet
		{
			get => _ipTextSubNet;

			set => _ipTextSubNet = value;
		}

		/// <summary>
		/// Gets _dataPackage
		/// </summary>
		public byte[] DataPackage => _dataPackage;
		#endregion Public Properties

		#region Private Variables

		private const int NonRedundantCommand = 0;
		private const int PLCACommand = 2;
		private const int PLCBCommand = 3;
		private const int ReadCmd = 255;

		private int _optCode;
		private bool _isWrite;
		private string _ipTextSubNet;
		/// <summary>
		/// Four-byte payload: the first three subnet octets, then the option code; it stays all
		/// zero for reads.
		/// </summary>
		private byte[] _dataPackage = new byte[4];

		#endregion Private Variables

		#region Constructors/Distructors

		public CluConfService(string ipTextSubNet, int optCode, bool isWrite)
		{
			IpTextSubNet = ipTextSubNet;
			OptCode = optCode;
			IsWrite = isWrite;

			// Only writes fill the payload; the address must hold at least three dot-separated
			// parts, each from 0 to 255, and the option code must also fit in one byte, or the
			// constructor throws.
			if (IsWrite)
			{
				_dataPackage[0] = Convert.ToByte(GetIpOctec(0));
				_dataPackage[1] = Convert.ToByte(GetIpOctec(1));
				_dataPackage[2] = Convert.ToByte(GetIpOctec(2));
				_dataPackage[3] = Convert.ToByte(OptCode);
			}
		}

		#endregion Constructors/Distructors

		#region Public Methods

		/// <summary>
		/// Gets Option cvode ased on curent OptionCode.
		/// </summary>
		public int GetOptCode
		{
			// Maps a stored option of 0, 1 or 2 to command 0, 2 or 3; 255 passes through as the
			// read command and any other value gives 0.
			get
			{
				switch (_optCode)
				{
					case NonRedundantCommand:
						return 0;

					case 1:
						return PLCACommand;

					case 2:
						return PLCBCommand;

					case ReadCmd:
						return ReadCmd;

					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Gets IPOct acording to index
		/// </summary>
		public int GetIpOctec(int index) => Convert.ToInt32(IpTextSubNet.Split('.')[index], CultureInfo.InvariantCulture);

		/// <summary>
		/// Mehtod to execure.
		/// </summary>
		/// <param name="device">Online Device</param>
		/// <returns>Returns data as ArrayLust</returns>
		public object Execute(IOnlineDevice10 device)
		{
			// The second argument selects write (1) or read (0) and matches the payload written
			// below.
			ICustomServiceWriter writer = device.CreateCustomService(270925826, IsWrite ? 1 : 0, 0);

			// Write Data into Block
			if (IsWrite)
			{
				writer.Write(DataPackage);
			}
			else
			{
				// A read sends an empty UTF-8 string instead of the four-byte payload.
				writer.Write(string.Empty, Encoding.UTF8);
			}

			// Execute the service
			IServiceReader responseReader = device.ExecuteService(writer);

			// fetch the content into bytes
			var arrayList = new ArrayList();
			// Each response byte is stored as its decimal text, so the caller gets strings, not
			// bytes.
			foreach (var data in responseReader.GetContent())
			{
				arrayList.Add(data.ToString(CultureInfo.InvariantCulture));
			}

			return arrayList;
		}
		#endregion Public Methods
	}
}
