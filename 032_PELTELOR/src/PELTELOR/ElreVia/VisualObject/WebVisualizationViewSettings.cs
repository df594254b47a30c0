/*
 * Holds a web visualisation's client settings in private fields, each tagged with its storage
 * name. Each field is exposed through a property that reads or writes it with no check. One object
 * serves both the web settings interface and the common client settings interface through the same
 * properties. Only StartVisu and HtmFileName have initializers, so every other field starts at its
 * type's default.
 */
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The stored settings of a web visualisation; each setting keeps the value last set. Written from the callers of
    /// the web client's settings (the download's pages and configuration, the manager's start page, the watcher).
    /// </summary>
    [StorageVersion("3.3.0.0")]
    public class WebVisualizationViewSettings : GenericObject2, IWebVisualizationViewSettings5, ICommonVisualizationClientViewSettings5
    {
        [DefaultSerialization("StartVisu"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stStartVisu = string.Empty;

        /// <summary>
        /// Has no initializer, so a new object has a 0 by 0 size, unlike the 1024 by 768 start of
        /// VisualManagerViewSettings.
        /// </summary>
        [DefaultSerialization("ClientSize"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private Size _clientSize;

        /// <summary>
        /// Starts at the enum's zero value, as does ClientOperationType, since neither field is
        /// initialised.
        /// </summary>
        [DefaultSerialization("ClientSizeMode"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private VisualClientSizeMode _clientSizeMode;

        [DefaultSerialization("BestFit"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bBestFit;

        /// <summary>
        /// UpdateRate and CommBufferSize both start at 0 and accept any int, including negative
        /// values.
        /// </summary>
        [DefaultSerialization("UpdateRate"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private int _nUpdateRate;

        [DefaultSerialization("CommBufferSize"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private int _nCommBufferSize;

        /// <summary>
        /// This is the only non-empty default here; the setter accepts any string, null included,
        /// and stores it as given.
        /// </summary>
        [DefaultSerialization("HtmFileName"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stHtmFileName = "webvisu.htm";

        [DefaultSerialization("ClientOperationType"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private eDefaultInputSetting _clientOperationType;

        [DefaultSerialization("ScaleTypeIsotropic"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bScaleTypeIsotropic;

        [DefaultSerialization("MainStartHtm"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bMainStartHtm;

        [DefaultSerialization("AntiAliasing"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bAntiAliasing;

        [DefaultSerialization("UseScalingOptionsForDialogs"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bUseScalingOptionsForDialogs;

        public string StartVisu
        {
            get { return _stStartVisu; }
            set { _stStartVisu = value; }
        }

        public Size ClientSize
        {
            get { return _clientSize; }
            set { _clientSize = value; }
        }

        public VisualClientSizeMode ClientSizeMode
        {
            get { return _clientSizeMode; }
            set { _clientSizeMode = value; }
        }

        public bool BestFit
        {
            get { return _bBestFit; }
            set { _bBestFit = value; }
        }

        public int UpdateRate
        {
            get { return _nUpdateRate; }
            set { _nUpdateRate = value; }
        }

        public int CommBufferSize
        {
            get { return _nCommBufferSize; }
            set { _nCommBufferSize = value; }
        }

        /// <summary>
        /// Returns "webvisu.htm" on a new object until a caller sets another name.
        /// </summary>
        public string HtmFileName
        {
            get { return _stHtmFileName; }
            set { _stHtmFileName = value; }
        }

        public eDefaultInputSetting ClientOperationType
        {
            get { return _clientOperationType; }
            set { _clientOperationType = value; }
        }

        public bool ScaleTypeIsotropic
        {
            get { return _bScaleTypeIsotropic; }
            set { _bScaleTypeIsotropic = value; }
        }

        public bool MainStartHtm
        {
            get { return _bMainStartHtm; }
            set { _bMainStartHtm = value; }
        }

        public bool AntiAliasing
        {
            get { return _bAntiAliasing; }
            set { _bAntiAliasing = value; }
        }

        public bool UseScalingOptionsForDialogs
        {
            get { return _bUseScalingOptionsForDialogs; }
            set { _bUseScalingOptionsForDialogs = value; }
        }
    }
}
