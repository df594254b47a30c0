/*
 * Holds a visualization's settings: the start flag, size, size mode, usage type, an internal flag,
 * and dialog opacity with a companion flag. The attributes on the fields drive how each value is
 * serialized and duplicated. Usage type is persisted through the int property VisuUsageType rather
 * than through its own field. The size is kept as two ints that start at 1024 by 768.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElement;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Objekt containing the properties of the visu.
	/// </summary>
	[TypeGuid("{477D844B-9B2A-407E-90A4-D36FD6DDE2FC}"), StorageVersion("3.3.0.0")]
    public class VisualProperty : GenericObject2, IVisualProperty4, IVisualProperty3, IVisualProperty2, IVisualProperty
	{
        [DefaultSerialization("IsStartVisu"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
		private bool _bStartVisu;
        [DefaultSerialization("VisuSizeMode"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private VisualVisuSizeMode _dwVisuSizeMode;
        /// <summary>
        /// This field has no serialization attributes; it is stored and loaded through
        /// VisuUsageType below.
        /// </summary>
        private VisualUsageType _dwUsageType;
        [DefaultSerialization("Internal"), StorageDefaultValue(false), StorageVersion("3.5.4.0"), DefaultDuplication(DuplicationMethod.Complex)]
        private bool _bInternal;
        [DefaultSerialization("DialogIsOpaque"), StorageDefaultValue(false), StorageVersion("3.5.11.0"), DefaultDuplication(DuplicationMethod.Complex)]
        private bool _bDialogIsOpaque;
        /// <summary>
        /// Marks whether DialogIsOpaque carries an explicit value. This class never links the two,
        /// so callers set each flag separately.
        /// </summary>
        [DefaultSerialization("DialogIsOpaqueIsSet"), StorageDefaultValue(false), StorageVersion("3.5.11.0"), DefaultDuplication(DuplicationMethod.Complex)]
        private bool _bDialogIsOpaqueIsSet;

        /// <summary>
        /// A new object starts at DefaultWidth by DefaultHeight (1024 by 768) until
        /// deserialization, Size, Width or Height replace the values.
        /// </summary>
        [DefaultSerialization("SizeX"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
		private int _iSizeX = VisualProperty.DefaultWidth;
        [DefaultSerialization("SizeY"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
		private int _iSizeY = VisualProperty.DefaultHeight;

        /// <summary>
        /// Public standard constructor
        /// </summary>
        public VisualProperty()
        {
        }

        /// <summary>
        /// Returns the object's guid.
        /// </summary>
        public static System.Guid Guid
        {
            // Reads the TypeGuid attribute declared on this class on each call, taking the first
            // match.
            get
            {
                return ((TypeGuidAttribute)typeof(VisualProperty).
                    GetCustomAttributes(
                        typeof(TypeGuidAttribute),
                        false)[0]).Guid;
            }
        }

        /// <summary>
        /// These internal setters are write-only, so reading the size goes through Size instead.
        /// </summary>
        internal int Width
        {
            set { _iSizeX = value; }
        }
        internal int Height
        {
            set { _iSizeY = value; }
        }
        public VisualVisuSizeMode VisuSizeMode
        {
            get { return _dwVisuSizeMode; }
            set { _dwVisuSizeMode = value; }	
        }
        public VisualUsageType UsageType
        {
            get { return _dwUsageType; }
            set { _dwUsageType = value; }	
        }

        /// <summary>
        /// Serialized form of UsageType, cast to int on save and back to the enum on load. The
        /// setter casts any int without a range check, so an unknown number is kept as it is.
        /// </summary>
        [DefaultSerialization("VisuUsageType"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Complex)]
        public int VisuUsageType
        {
            get { return (int)(_dwUsageType); }
            set { _dwUsageType = (VisualUsageType)value; }
        }

        public static int DefaultWidth { get { return 1024; } }
        public static int DefaultHeight { get { return 768; } }

        public System.Drawing.Size Size
        {
            // Returns a new Size struct on each call. Changing its Width on the returned copy does
            // not change the object, so callers must assign Size instead.
            get { return new Size(_iSizeX, _iSizeY); }
            set
            {
                // No validation is done here, so zero or negative values are stored unchanged.
                _iSizeX = value.Width;
                _iSizeY = value.Height;
            }
        }
		public bool IsStartVisu
		{
			get {return _bStartVisu;}
			set {_bStartVisu = value;}
		}

        public bool Internal
        {
            get { return _bInternal; }
            set { _bInternal = value; }
        }

        public bool DialogIsOpaque
        {
            get { return _bDialogIsOpaque; }
            set { _bDialogIsOpaque = value; }
        }

        public bool DialogIsOpaqueIsSet
        {
            get { return _bDialogIsOpaqueIsSet; }
            set { _bDialogIsOpaqueIsSet = value; }
        }
    }
}
