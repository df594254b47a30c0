using System;
using System.Net;
using System.Text.RegularExpressions;
using Evsatro.Resources;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Class to Parse plc network path.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "TODO: Fix and remove this when possible.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "This class is not meant to be serialized.")]
    public class PlcNetworkPathException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlcNetworkPathException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public PlcNetworkPathException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Class that handles a Plc Network Path.
    /// </summary>
    public class PlcNetworkPath
    {
        #region Private fields.

        /// <summary>
        /// Regular Expression.
        /// </summary>
        private static readonly Regex NetworkPathRegEx = new Regex(
            "^(?<PLCMODEL>NX[0-9]{4})_(?<IP>[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3})(_(?<HALFCLUSTER>(PLCA|PLCB))_(?<REDSTATE>(Active|NonActive)))?$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Plc model.
        /// </summary>
        private string _plcModel;

        /// <summary>
        /// Plc ip address.
        /// </summary>
        private IPAddress _ipAddress;

        /// <summary>
        /// Value indicating if it's plca.
        /// </summary>
        private bool _isPlcA;

        /// <summary>
        /// Value indicating if it's plcb.
        /// </summary>
        private bool _isPlcB;

        /// <summary>
        /// Value indicating if it's active.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// Value indicating if it's non active.
        /// </summary>
        private bool _isNoActive;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcNetworkPath"/> class.
        /// </summary>
        /// <param name="plcModel">Plc Model.</param>
        /// <param name="ipAddress">Ip address.</param>
        /// <param name="isPlcA">A value indicating if plcA.</param>
        /// <param name="isPlcB">A value indicating if plcB.</param>
        /// <param name="isActive">A value indicating is Active.</param>
        /// <param name="isNoActive">A value indicating is Non Active.</param>
        private PlcNetworkPath(string plcModel, IPAddress ipAddress, bool isPlcA, bool isPlcB, bool isActive, bool isNoActive)
        {
            _plcModel = plcModel;
            _ipAddress = ipAddress;
            _isPlcA = isPlcA;
            _isPlcB = isPlcB;
            _isActive = isActive;
            _isNoActive = isNoActive;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the plc Model.
        /// </summary>
        public string PlcModel
        {
            get
            {
                return _plcModel;
            }
        }

        /// <summary>
        /// Gets the plc Ip address.
        /// </summary>
        public IPAddress IPAddress
        {
            get
            {
                return _ipAddress;
            }
        }

        /// <summary>
        /// Gets a value indicating if it's Plc A.
        /// </summary>
        public bool IsPlcA
        {
            get
            {
                return _isPlcA;
            }
        }

        /// <summary>
        /// Gets a value indicating if it's Plc B.
        /// </summary>
        public bool IsPlcB
        {
            get
            {
                return _isPlcB;
            }
        }

        /// <summary>
        /// Gets a value indicating if it's Active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
        }

        /// <summary>
        /// Gets a value indicating if it's Non Active.
        /// </summary>
        public bool IsNonActive
        {
            get
            {
                return _isNoActive;
            }
        }

        /// <summary>
        /// Gets a value indicating it is a redundant plc.
        /// </summary>
        public bool IsRedundantPlc
        {
            get
            {
                // Both the half and the state must be set. Parse only ever sets them together.
                return (IsActive || IsNonActive) && (IsPlcA || IsPlcB);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Parse the network path into a PlcNetworkPath.
        /// </summary>
        /// <param name="networkPath">String representing the network path.</param>
        /// <returns>A valid PlcNetworkPath instance.</returns>
        public static PlcNetworkPath Parse(string networkPath)
        {
            return Parse(networkPath, true);
        }

        /// <summary>
        /// Try to parse the network path into a PlcNetworkPath.
        /// </summary>
        /// <param name="networkPath">String representing the network path.</param>
        /// <param name="plcNetworkPath">PlcNetworkPath instance.</param>
        /// <returns>true if path is valid. false otherwise.</returns>
        public static bool TryParse(string networkPath, out PlcNetworkPath plcNetworkPath)
        {
            // This returns false when the pattern does not match or when an IP address that matches
            // the pattern is not valid.
            plcNetworkPath = Parse(networkPath, false);
            return plcNetworkPath != null;
        }

        /// <summary>
        /// Parse the network path into a PlcNetworkPath.
        /// </summary>
        /// <param name="networkPath">String representing the network path.</param>
        /// <param name="canThrowException">A value indicationg if it can throw Plc exception.</param>
        /// <returns>Returns PlcNetworkPath.</returns>
        private static PlcNetworkPath Parse(string networkPath, bool canThrowException)
        {
            var match = NetworkPathRegEx.Match(networkPath);

            if (match.Success)
            {
                var plcModelGroup = match.Groups["PLCMODEL"];
                var ipAddressGroup = match.Groups["IP"];
                var plcHalfCluster = match.Groups["HALFCLUSTER"];
                var plcRedState = match.Groups["REDSTATE"];

                IPAddress address;
                // The pattern accepts octets such as 999, so IPAddress.TryParse rejects those
                // here. This throws only when exceptions are allowed.
                if (!IPAddress.TryParse(ipAddressGroup.Value, out address))
                {
                    if (canThrowException)
                    {
                        throw new PlcNetworkPathException(Strings.PlcNetworkPath_InvalidIpAddress);
                    }

                    return null;
                }

                // The model is upper-cased and the flags are compared in upper case, so "nx1001"
                // and "NX1001" give the same result.
                return new PlcNetworkPath(
                    plcModelGroup.Value.ToUpperInvariant(),
                    address,
                    plcHalfCluster.Success ? plcHalfCluster.Value.ToUpperInvariant() == "PLCA" : false,
                    plcHalfCluster.Success ? plcHalfCluster.Value.ToUpperInvariant() == "PLCB" : false,
                    plcRedState.Success ? plcRedState.Value.ToUpperInvariant() == "ACTIVE" : false,
                    plcRedState.Success ? plcRedState.Value.ToUpperInvariant() == "NONACTIVE" : false);
            }
            else
            {
                if (canThrowException)
                {
                    throw new PlcNetworkPathException("Invalid PLC network path.");
                }
            }

            return null;
        }
        #endregion
    }
}
