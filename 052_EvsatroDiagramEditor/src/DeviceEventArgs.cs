/*
 * Carries a device through diagram editor events, with flags saying whether it is selected and
 * whether it came from an undo or a paste. Constructors chain to the device-only one, so each sets
 * the device plus only its own fields. Any field a constructor doesn't set keeps its default of
 * false or Guid.Empty.
 */
using System;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using System.Globalization;

namespace Evsatro.DiagramEditor
{
    public class DeviceEventArgs : EventArgs
    {
        private DeviceBase _device;
        private bool _selected;
        private bool _fromUndo;
        private bool _fromPaste;
        private Guid _originalUniqueId;

        public DeviceEventArgs(DeviceBase device)
        {
            _device = device;
        }

        public DeviceEventArgs(DeviceBase device, bool selected)
            : this(device)
        {
            _selected = selected;
        }

        /// <summary>
        /// Marks a device recreated by undo or paste and stores the id of its source; Selected
        /// stays false here.
        /// </summary>
        internal DeviceEventArgs(DeviceBase device, bool fromUndo, bool fromPaste, Guid originalUniqueId)
            : this(device)
        {
            _fromUndo = fromUndo;
            _fromPaste = fromPaste;
            _originalUniqueId = originalUniqueId;
        }

        public DeviceBase Device
        {
            get { return _device; }
        }

        public bool Selected
        {
            get { return _selected; }
        }

        public bool IsDeviceFromUndo
        {
            get { return _fromUndo; }
        }

        public bool IsDeviceFromPaste
        {
            get { return _fromPaste; }
        }

        public Guid OriginalUniqueId
        {
            get { return _originalUniqueId; }
        }

        /// <summary>
        /// Needs Device and Device.Shape to be non-null; when OriginalUniqueId is Guid.Empty the
        /// "Copied from" part becomes an empty string, as do the undo and paste parts when their
        /// flags are false.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2} {3} {4} {5}",
                Device.Name,
                Device.Shape.UniqueId.ToString(),
                Selected ? "Selected" : "Not selected",
                IsDeviceFromUndo ? ", Undo" : string.Empty,
                IsDeviceFromPaste ? ", Paste" : string.Empty,
                OriginalUniqueId.Equals(Guid.Empty) ? string.Empty : ", Copied from " + OriginalUniqueId.ToString());
        }
    }
}
