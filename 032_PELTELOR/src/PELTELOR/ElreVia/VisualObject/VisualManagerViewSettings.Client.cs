using System.Collections;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The settings of the clients a visualisation manager starts (written from its callers: the manager's merger
    /// and its settings writer, its constraint checks): whether the target visualisation starts, the further settings kept by name, and
    /// the manager the settings belong to and its device's byte order. The "WithoutTargetCheck" getters give the value as it is stored.
    /// </summary>
    public partial class VisualManagerViewSettings
    {
        [DefaultSerialization("OpenTargetvisu"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bOpenTargetvisu;

        [DefaultSerialization("ExtendedSettings"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private Hashtable _extendedSettings = new Hashtable();

        /// <summary>Whether the target visualisation starts on the device.</summary>
        public bool OpenTargetvisu
        {
            get { return _bOpenTargetvisu; }
            set { _bOpenTargetvisu = value; }
        }

        public bool OpenTargetVisuWithoutTargetCheck
        {
            get { return _bOpenTargetvisu; }
        }

        public bool InternalVisualizationWithoutTargetCheck
        {
            get { return InternalVisualization; }
        }

        /// <summary>The further settings, by name.</summary>
        public Hashtable ExtendedSettings
        {
            get { return _extendedSettings; }
            set { _extendedSettings = value; }
        }

        /// <summary>The manager these settings belong to; set again after each load and copy.</summary>
        internal VisualManagerObject ParentVisualManagerObject { get; set; }

        /// <summary>The byte order of the device the manager's application runs on; Unknown without a manager.</summary>
        public PELTELOR.ElreVia.Core.LanguageModel.ByteOrder ByteOrderDevice
        {
            get
            {
                IMetaObject mo = ParentVisualManagerObject != null ? ParentVisualManagerObject.MetaObject : null;
                return mo != null ? new VisualizationTargetsettings(mo).ByteOrderDevice : PELTELOR.ElreVia.Core.LanguageModel.ByteOrder.Unknown;
            }
        }
    }
}
