/*
 * Two online services exchanged with a device through the custom service interface.
 * CluConfService, when writing, packs the first three dot-separated numbers of a text plus an
 * option code into four bytes; when reading it sends an empty text. Either way it returns every
 * response byte as a decimal string. ProjectSyncService passes its option code as a service
 * argument with an empty text, keeps only the last response byte and turns it into a message,
 * recording success in HasError. Each class has a TranslateCPUResponse that maps response codes to
 * messages or option numbers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using _3S.ElreVia.Core.Online;
using CodeBase.Customization;
using Evsatro.DiagramEditor.Plugin.Communication;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Cluster
{
    public class CluConfService : ICustomService
    {
        private const int NonRedundantCommand = 0;
        private const int PLCACommand = 2;
        private const int PLCBCommand = 3;
        private const int ReadCmd = 255;

        private int _optCode;
        private bool _isWrite;
        private string _ipTextSubNet;

        /// <summary>
        /// Holds three numbers of the text followed by the option code; when not writing it stays
        /// all zero and is never sent.
        /// </summary>
        private byte[] _dataPackage = new byte[4];

        public CluConfService(string ipTextSubNet, int optCode, bool isWrite)
        {
            IpTextSubNet = ipTextSubNet;
            OptCode = optCode;
            IsWrite = isWrite;
            // The package is built once, at construction. For a text whose first three parts are
            // 10, 20 and 30 and optCode 2, it becomes {10, 20, 30, 2}. Convert.ToByte throws
            // OverflowException for a part or an optCode outside 0..255.
            if (IsWrite)
            {
                _dataPackage[0] = Convert.ToByte(GetIpOctec(0));
                _dataPackage[1] = Convert.ToByte(GetIpOctec(1));
                _dataPackage[2] = Convert.ToByte(GetIpOctec(2));
                _dataPackage[3] = Convert.ToByte(OptCode);
            }
        }
        public int OptCode
        {
            get => _optCode;
            set => _optCode = value;
        }

        public bool IsWrite
        {
            get => _isWrite;
            set => _isWrite = value;
        }

        public string IpTextSubNet
        {
            get => _ipTextSubNet;
            set => _ipTextSubNet = value;
        }

        public byte[] DataPackage => _dataPackage;

        /// <summary>
        /// Maps 0 to 0, 1 to 2, 2 to 3 and 255 to 255; any other code yields 0.
        /// </summary>
        public int GetOptCode
        {
            get
            {
                switch (_optCode)
                {
                    case 0: return NonRedundantCommand;
                    case 1: return PLCACommand;
                    case 2: return PLCBCommand;
                    case ReadCmd: return ReadCmd;
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// 254, 252 and 250 become a success or error message. The codes "0", "2" and "3" are
        /// turned back into "0", "1" and "2", the reverse of GetOptCode. Anything else gives the
        /// generic sending error with an empty detail.
        /// </summary>
        public static string TranslateCPUResponse(string response)
        {
            switch (response)
            {
                // Available content to answer
                case "254":
                    return Strings.CluConfService_SendindSuccess;
                case "252":
                    return string.Format(CultureInfo.InvariantCulture, Strings.CluConfService_SendingError, Strings.CluConfService_AppIsRunning);
                case "250":
                    return string.Format(CultureInfo.InvariantCulture, Strings.CluConfService_SendingError, Oem.GetString("ClusterConfiguration_NotSupported"));
                // Now translate the command
                case "0":
                    return "0";
                case "2":
                    return "1";
                case "3":
                    return "2";
                default:
                    return string.Format(CultureInfo.InvariantCulture, Strings.CluConfService_SendingError, string.Empty);
            }
        }

        /// <summary>
        /// Splits on '.' and parses the requested part with the invariant culture. Throws
        /// IndexOutOfRangeException when the text has too few parts, and FormatException when a
        /// part is not a number.
        /// </summary>
        public int GetIpOctec(int index)
        {
            return Convert.ToInt32(IpTextSubNet.Split('.')[index],
                CultureInfo.InvariantCulture);
        }

        public object Execute(IOnlineDevice10 device)
        {
            const int serviceCode = 0x10260002;
            // The second argument is 1 for a write and 0 for a read; the payload is either the
            // four-byte package or an empty UTF-8 text.
            ICustomServiceWriter service = device.CreateCustomService(serviceCode, _isWrite ? 1 : 0, 0);
            if (_isWrite)
            {
                service.Write(DataPackage);
            }
            else
            {
                service.Write(string.Empty, Encoding.UTF8);
            }
            IServiceReader result = device.ExecuteService(service);
            ArrayList resultList = new ArrayList(0);

            // Each response byte becomes its own entry, so a single byte 254 yields ["254"];
            // translating the entries is left to the caller.
            foreach (byte b in result.GetContent())
                resultList.Add(b.ToString(CultureInfo.InvariantCulture));

            return resultList;
        }
    }
    public class ProjectSyncService : ICustomService
    {
        private const int Disable = 0;
        private const int Enable = 1;
        private const int ReadCmd = 255;

        private int _optCode;
        private bool _hasError;

        public ProjectSyncService(int optCode)
        {
            _optCode = optCode;
            // Starts as an error and is cleared only when the device answers 254, so a call that
            // fails or never runs reports an error.
            _hasError = true;
        }
        
        /// <summary>
        /// Passes 0, 1 and 255 through and turns any other code into 0.
        /// </summary>
        public int GetOptCode
        {
            get
            {
                switch (_optCode)
                {
                    case Disable: return Disable;
                    case Enable: return Enable;
                    case ReadCmd: return ReadCmd;
                    default: return 0;
                }
            }
        }

        public bool HasError => _hasError;

        public static string TranslateCPUResponse(string response)
        {
            switch (response)
            {
                // Available content to answer
                case "254":
                    return Strings.CluConfService_SendindSuccess;
                case "252":
                    return string.Format(CultureInfo.InvariantCulture, Strings.CluConfService_SendingError, Strings.CluConfService_AppIsRunning);
                case "250":
                    return string.Format(CultureInfo.InvariantCulture, Strings.CluConfService_SendingError, Oem.GetString("ClusterConfiguration_NotSupported"));
                // Now translate the command
                case "0":
                    return "0";
                case "1":
                    return "1";
                default:
                    return string.Format(CultureInfo.InvariantCulture, Strings.CluConfService_SendingError, string.Empty);
            }
        }

        public object Execute(IOnlineDevice10 device)
        {
            const int serviceCode = 0x10260003;
            // The option code travels as the service argument, and the payload is an empty text.
            ICustomServiceWriter service = device.CreateCustomService(serviceCode, GetOptCode, 0);
            service.Write(string.Empty, Encoding.UTF8);
            IServiceReader result = device.ExecuteService(service);
            string responseCode = string.Empty;

            // Only the last byte survives the loop. An empty response leaves the empty string,
            // which translates to the generic error.
            foreach (byte b in result.GetContent())
                responseCode = b.ToString(CultureInfo.InvariantCulture);

            if (responseCode.Equals("254"))
            {
                _hasError = false;
            }

            // Formatting the digits-only code with no arguments returns it unchanged before
            // translation.
            return TranslateCPUResponse(string.Format(CultureInfo.InvariantCulture, responseCode));


        }
    }
}
