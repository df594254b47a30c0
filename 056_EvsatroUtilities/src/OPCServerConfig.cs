using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Class to handle the OPCServer configuration.
    /// </summary>
    public class OPCServerConfig
    {
        #region fields

        /// <summary>
        /// Contains the server configuration.
        /// </summary>
        private readonly string _serverConfig = "[Server]";

        /// <summary>
        /// Indicates the version.
        /// </summary>
        private readonly string _version = "Version=0x3050378";

        /// <summary>
        /// Indicates the rate of update.
        /// </summary>
        private readonly string _updateRate = "updaterate=200";

        /// <summary>
        /// Indicates whether the PLCs to be changed will be logged (1) or not (2).
        /// </summary>
        private readonly string _logEvents = "logevents=1";

        /// <summary>
        /// Indicates the type of log Filter.
        /// </summary>
        private readonly string _logFilter = "logfilter=15";

        /// <summary>
        /// Inicates if its will be initialized syncronized.
        /// </summary>
        private readonly string _syncInit = "syncinit=1";

        /// <summary>
        /// Inicates the number of read cycles after write.
        /// </summary>
        private readonly string _readCyclesAfterWrite = "ReadCyclesAfterWrite=3";

        /// <summary>
        /// Indicates if the divider of the PLCs will be ':'.
        /// </summary>
        private readonly string _useColonAsPlcDevicer = "UseColonAsPlcDevider=0";

        /// <summary>
        /// Indicates the group update behavior.
        /// </summary>
        private readonly string _groupUpdatebehaviour = "GroupUpdateBehaviour=0";

        /// <summary>
        /// Indicates the number of plcs that the server has.
        /// </summary>
        private int _numPLCs;
       
        /// <summary>
        /// Indicates the PLC to be used .
        /// </summary>
        private string _plcs = string.Empty;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OPCServerConfig"/> class.
        /// </summary>
        /// <param name="config">Server Configuration.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "TryParse unsuccessful converter the result is zero.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public OPCServerConfig(string[] config)
        {
            // An array of one element keeps the defaults. A longer array must have at least 10
            // lines in the fixed [Server] order, or an IndexOutOfRangeException is thrown.
            if (config.Length > 1)
            {
                _serverConfig = config[0];
                _version = config[1];
                _updateRate = config[2];
                _logEvents = config[3];
                _logFilter = config[4];
                _syncInit = config[5];
                _readCyclesAfterWrite = config[6];
                _useColonAsPlcDevicer = config[7];
                _groupUpdatebehaviour = config[8];
                // Skipping the first 5 characters drops the "PLCs=" key, so "PLCs=4" gives 4. If
                // parsing fails, the count becomes 0.
                int.TryParse(config[9].Substring(5), out _numPLCs);
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets the number of PLCs.
        /// </summary>
        public int NumPLCs
        {
            get
            {
                return _numPLCs;
            }

            set
            {
                _numPLCs = value;
            }
        }

        #endregion

        #region Methods

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static string RemoveServerConfig(string[] opcFile)
        {
            // Returns everything from the "[PLC:PLC1]" line to the end, with CRLF after each line.
            // If that header appears more than once, the tail is appended once for each
            // occurrence. If it never appears, the result is empty.
            var begin = "[PLC:PLC1]";
           
            var configPLC = string.Empty;
            for (int i = 0; i < opcFile.Length; i++)
            {
                if (opcFile[i].Equals(begin))
                {
                    for (int j = i; j < opcFile.Length; j++)
                    {
                        configPLC = configPLC + opcFile[j] + "\r\n";
                    }
                }
            }

            return configPLC;
        }

        /// <summary>
        /// Gets the server configuration.
        /// </summary>
        /// <returns>The server configuration.</returns>
        public string GetServerConfig()
        {
            // _plcs is rebuilt from empty on each call. For 2 PLCs the lines are "PLC0=PLC1" and
            // "PLC1=PLC2".
            _plcs = string.Empty;
            for (int i = 0; i < _numPLCs; i++)
            {
                var indexPlc = i + 1;
                _plcs = _plcs + "PLC" + i + "=" + "PLC" + indexPlc + "\r\n";
            }

            // The result ends with an empty line, which separates the [Server] block from the
            // sections that follow it.
            return _serverConfig + "\r\n"
                 + _version + "\r\n"
                 + _updateRate + "\r\n"
                 + _logEvents + "\r\n"
                 + _logFilter + "\r\n"
                 + _syncInit + "\r\n"
                 + _readCyclesAfterWrite + "\r\n"
                 + _useColonAsPlcDevicer + "\r\n"
                 + _groupUpdatebehaviour + "\r\n"
                 + "PLCs=" + _numPLCs + "\r\n"
                 + _plcs
                 + "\r\n";
        }
        #endregion
    }
}
