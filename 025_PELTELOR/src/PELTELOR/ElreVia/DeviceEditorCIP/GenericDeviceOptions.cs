/*
 * Reads the options of a generic device from the sub-elements of the parameter with ID 0x1000 in a
 * connector's host parameter set. ReadGenericeDeviceOptions first resets _genericconnection to its
 * generic defaults. It then overrides each option whose named sub-element exists, and missing
 * options keep their current values. Results go partly into the public fields of this class and
 * partly into properties of the EthernetIPConnection.
 */
using System.Linq;
using System.Windows.Forms;
using System;

using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

using _3S.ElreVia.DeviceObject;
namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// Options of a generic device, read from the connector's parameter set.
    /// </summary>
    public class GenericDeviceOptions
    {
        /// <summary>
        /// The #xx parameter-id of the 'generic device parameters'
        /// </summary>
        private const Int64 DEVICEOPTIONS_PARAMETER_ID = 0x1000;

        /// <summary>
        /// Sub-element names looked up under the options parameter, one per option read in
        /// ReadGenericeDeviceOptions.
        /// </summary>
        private const string DEVICEOPTIONS_MAXCONNECTION = "MaxConnection";

        private const string DEVICEOPTIONS_RPI_DEFAULT = "RPI_Default";

        private const string DEVICEOPTIONS_CREATEONLYBYTECHANNELS = "CreateOnlyByteChannels";

        /// <summary>
        /// OT flags, each copied into the matching Supported property of _genericconnection.
        /// </summary>
        private const string DEVICEOPTIONS_OTNULLSUPPORTED = "OTNullSupported";
        private const string DEVICEOPTIONS_OTMULTICASTSUPPORTED = "OTMulticastSupported";
        private const string DEVICEOPTIONS_OTPOINT2POINTSUPPORTED = "OTPoint2PointSupported";

        /// <summary>
        /// TO flags, handled the same way as the OT ones.
        /// </summary>
        private const string DEVICEOPTIONS_TONULLSUPPORTED = "TONullSupported";
        private const string DEVICEOPTIONS_TOMULTICASTSUPPORTED = "TOMulticastSupported";
        private const string DEVICEOPTIONS_TOPOINT2POINTSUPPORTED = "TOPoint2PointSupported";

        /// <summary>
        /// Size-mode flags, copied to the FixedSizeSupported and VariableSizeSupported properties.
        /// </summary>
        private const string DEVICEOPTIONS_OTFIXEDSIZE = "OTFixedSize";
        private const string DEVICEOPTIONS_OTVARIABLESIZE = "OTVariableSize";
        private const string DEVICEOPTIONS_TOFIXEDSIZE = "TOFixedSize";
        private const string DEVICEOPTIONS_TOVARIABLESIZE = "TOVariableSize";

        private const string DEVICEOPTIONS_SHOWUSERPARAMETERPAGE = "ShowUserParameterPage";


        /// <summary>
        /// Reset through GenericConnection at the start of every ReadGenericeDeviceOptions call,
        /// before any option is applied.
        /// </summary>
        public EthernetIPConnection _genericconnection = new EthernetIPConnection();
        /// <summary>
        /// Stays UInt32.MaxValue when no MaxConnection sub-element exists; text that isn't an
        /// unsigned decimal sets 0, because TryParse writes its out argument on failure.
        /// </summary>
        public UInt32 _uiMaxConnection = UInt32.MaxValue;
        public bool _bOnlyByteChannels = false;
        /// <summary>
        /// Neither run/idle flag is read from the options parameter here, so both keep these
        /// initial values in this class.
        /// </summary>
        public bool _bOTRunIdleEnabled = true;
        public bool _bTORunIdleEnabled = false;
        public bool _bShowUserParameterPage = true;


        public void ReadGenericeDeviceOptions(IConnector con)
        {
            // The reset runs before the options parameter is looked up, so a connector without ID
            // 0x1000 still gets a generic connection. The other public fields are not reset and
            // keep values from an earlier call.
            _genericconnection.GenericConnection();
            if (con.HostParameterSet.Contains(DEVICEOPTIONS_PARAMETER_ID))
            {
                IParameter deviceoptionsW = con.HostParameterSet.GetParameter(DEVICEOPTIONS_PARAMETER_ID);

                if (deviceoptionsW != null && deviceoptionsW.HasSubElements)
                {
                    // Each flag passes through bool.TryParse, which accepts "true" or "false" in
                    // any case and gives false for any other text, so an unparsable flag turns
                    // that option off.
                    bool bTmP = false;
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_MAXCONNECTION))
                    {
                        UInt32.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_MAXCONNECTION].Value, out this._uiMaxConnection);

                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_RPI_DEFAULT))
                    {
                        // A bad RPI text overwrites the generic default with 0.
                        UInt32.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_RPI_DEFAULT].Value, out this._genericconnection.uiRPI);

                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_CREATEONLYBYTECHANNELS))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_CREATEONLYBYTECHANNELS].Value, out this._bOnlyByteChannels);

                    }

                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_OTNULLSUPPORTED))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_OTNULLSUPPORTED].Value, out bTmP);
                        this._genericconnection.OTNullSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_OTMULTICASTSUPPORTED))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_OTMULTICASTSUPPORTED].Value, out bTmP);
                        this._genericconnection.OTMulticastSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_OTPOINT2POINTSUPPORTED))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_OTPOINT2POINTSUPPORTED].Value, out bTmP);
                        this._genericconnection.OTPoint2PointSupported = bTmP;
                    }

                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_TONULLSUPPORTED))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_TONULLSUPPORTED].Value, out bTmP);
                        this._genericconnection.TONullSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_TOMULTICASTSUPPORTED))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_TOMULTICASTSUPPORTED].Value, out bTmP);
                        this._genericconnection.TOMulticastSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_TOPOINT2POINTSUPPORTED))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_TOPOINT2POINTSUPPORTED].Value, out bTmP);
                        this._genericconnection.TOPoint2PointSupported = bTmP;
                    }

                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_OTFIXEDSIZE))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_OTFIXEDSIZE].Value, out bTmP);
                        this._genericconnection.OTFixedSizeSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_OTVARIABLESIZE))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_OTVARIABLESIZE].Value, out bTmP);
                        this._genericconnection.OTVariableSizeSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_TOFIXEDSIZE))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_TOFIXEDSIZE].Value, out bTmP);
                        this._genericconnection.TOFixedSizeSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_TOVARIABLESIZE))
                    {
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_TOVARIABLESIZE].Value, out bTmP);
                        this._genericconnection.TOVariableSizeSupported = bTmP;
                    }
                    if (deviceoptionsW.SubElements.Contains(DEVICEOPTIONS_SHOWUSERPARAMETERPAGE))
                    {
                        // An unparsable value hides the page, since bool.TryParse yields false.
                        bool.TryParse(deviceoptionsW.SubElements[DEVICEOPTIONS_SHOWUSERPARAMETERPAGE].Value, out this._bShowUserParameterPage);
                    }
                }
            }

        }

    }
}
