using System;
using System.Globalization;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using ChannelAddressAllocator;
using NetExtensions;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities.IecVar;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.Redundancy
{
    [Serializable]
    public class RedundancyLinkParameters : IRedundantAreaAddress
    {
        /// <summary>
        /// Module type passed with every parameter number to ParameterHelper.GetParameter.
        /// </summary>
        public const int ModuleType = 49168;
        /// <summary>
        /// Fallbacks returned when parameters 14, 15 or 16 are not found on the device object.
        /// </summary>
        private const int DefaultOffsetMaximumRedundancyOverhead = 14;
        private const decimal DefaultTByteMaximumRedundancy = 0.00015M;
        private const int DefaultRedundancyVariableMaximumSize = 786432;
        
        /// <summary>
        /// Supplies the DeviceObject used by every lookup and the MetaObject used for error
        /// reports; set once in the constructor.
        /// </summary>
        private readonly IRedundancyLinkData redundancyLinkData;

        /// <summary>
        /// Rejects a null link data object at construction, because every property dereferences it
        /// through DeviceObject.
        /// </summary>
        public RedundancyLinkParameters(IRedundancyLinkData redundancyLinkData)
        {
            Contracts.RequireArgNotNull(redundancyLinkData, "redundancyLinkData");
            this.redundancyLinkData = redundancyLinkData;
        }

        /// <summary>
        /// Reads the DefaultValue, not the Value, of parameter 14, converted with invariant
        /// culture; a missing parameter gives 14.
        /// </summary>
        public int OffsetMaximumRedundancyOverhead
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(14L, DeviceObject, ModuleType);
                if (parameter != null)
                    return Convert.ToInt32(parameter.DefaultValue, CultureInfo.InvariantCulture);
                return DefaultOffsetMaximumRedundancyOverhead;
            }
        }

        /// <summary>
        /// Parameter 15's DefaultValue as a decimal; if it holds text such as "0.0002", invariant
        /// culture parses it with a dot separator whatever the machine's locale is.
        /// </summary>
        public decimal TByteMaximumRedundancyOverhead
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(15L, DeviceObject, ModuleType);
                if (parameter != null)
                    return Convert.ToDecimal(parameter.DefaultValue, CultureInfo.InvariantCulture);
                return DefaultTByteMaximumRedundancy;
            }
        }

        /// <summary>
        /// Unlike the two properties above, this one reads the parameter's current Value rather
        /// than its DefaultValue; a missing parameter gives 786432.
        /// </summary>
        public int RedundancyVariableMaximumSize
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(16L, DeviceObject, ModuleType);
                if (parameter != null)
                    return Convert.ToInt32(parameter.Value, CultureInfo.InvariantCulture);
                return DefaultRedundancyVariableMaximumSize;
            }
        }
        
        /// <summary>
        /// M limit from the MaxValue of parameter 10, the same parameter whose Value gives the M
        /// start offset; a missing parameter yields 0.
        /// </summary>
        public int RedundancyMMemoryLimit
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(10L, DeviceObject, ModuleType);

                if (parameter == null)
                    return 0;

                return Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Q limit from parameter 12's MaxValue; AddressAreasVerifier applies it to both the Dvr
        /// and the Diag range.
        /// </summary>
        public int RedundancyQMemoryLimit
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(12L, DeviceObject, ModuleType);

                if (parameter == null)
                    return 0;

                return Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture);
            }
        }

        public int RedundancyIMemoryLimit
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(11L, DeviceObject, ModuleType);

                if (parameter == null)
                    return 0;

                return Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Start address comes from parameter 10's Value and length from RedundancyMMemoryLength.
        /// For example, Value "100" with length 20 gives a range starting at %MB100 with length 20.
        /// A missing parameter 10 gives a zero-length range at %MB0.
        /// </summary>
        public IecVariableRange RedundancyMMemoryOffset
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(10L, DeviceObject, ModuleType);

                if (parameter == null)
                    return new IecVariableRange("%MB0", 0);

                return new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture, 
                                "%MB{0}", parameter.Value)), RedundancyMMemoryLength);
            }
        }

        /// <summary>
        /// Parses parameter 6's Value with int.Parse and NumberStyles.Integer, which accepts
        /// surrounding whitespace and a leading sign and throws on any other text.
        /// </summary>
        public int RedundancyMMemoryLength
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(6L, DeviceObject, ModuleType);

                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Same scheme as the M range: the start %IB address comes from parameter 11 and the length
        /// from parameter 7.
        /// </summary>
        public IecVariableRange RedundancyIMemoryOffset
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(11L, DeviceObject, ModuleType);

                if (parameter == null)
                    return new IecVariableRange("%IB0", 0);

                return new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture,
                                "%IB{0}", parameter.Value)), RedundancyIMemoryLength);
            }
        }

        public int RedundancyIMemoryLength
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(7L, DeviceObject, ModuleType);

                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// First Q range: the start %QB address comes from parameter 12 and the length from
        /// parameter 8.
        /// </summary>
        public IecVariableRange RedundancyQMemoryOffsetDvr
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(12L, DeviceObject, ModuleType);

                if (parameter == null)
                    return new IecVariableRange("%QB0", 0);

                return new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture,
                                "%QB{0}", parameter.Value)), RedundancyQMemoryLengthDvr);
            }
        }

        public int RedundancyQMemoryLengthDvr
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(8L, DeviceObject, ModuleType);

                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Second Q range: the start comes from parameter 13 and the length from parameter 9.
        /// AddressAreasVerifier checks it for overlap with the Dvr range.
        /// </summary>
        public IecVariableRange RedundancyQMemoryOffsetDiag
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(13L, DeviceObject, ModuleType);

                if (parameter == null)
                    return new IecVariableRange("%QB0", 0);

                return new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture,
                                "%QB{0}", parameter.Value)), RedundancyQMemoryLengthDiag);
            }
        }

        public int RedundancyQMemoryLengthDiag
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(9L, DeviceObject, ModuleType);

                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Network text taken directly from parameter 0's Value.
        /// </summary>
        public string RedundancyLinkNetwork
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(0L, DeviceObject, ModuleType);

                return parameter.Value;
            }
        }

        /// <summary>
        /// Both pass straight through to the link data on each read.
        /// </summary>
        public IDeviceObject DeviceObject { get { return redundancyLinkData.DeviceObject; } }

        public IMetaObject MetaObject { get { return redundancyLinkData.MetaObject; } }

    }
}
