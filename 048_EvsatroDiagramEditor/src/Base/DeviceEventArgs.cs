/*
 * Carries a diagram device and optional flags to event handlers, such as those raised through the
 * events center. Every constructor chains to the one-argument form, so Device is always assigned.
 * Selected stays false unless the two-argument form is used. The undo flag, the paste flag and the
 * original id stay false or Guid.Empty unless the four-argument form is used.
 */
#region namespaces

using System;
using System.Globalization;
using Evsatro.Devices.ShapeControllers.DevicesBase;

#endregion

namespace Evsatro.DiagramEditor.Base
{
    public class DeviceEventArgs : EventArgs
    {
        private readonly DeviceBase _device;
        private readonly bool _selected;
        private readonly bool _fromUndo;
        private readonly bool _fromPaste;
        private readonly Guid _originalUniqueId;

        public DeviceEventArgs(DeviceBase device)
        {
            _device = device;
        }

        public DeviceEventArgs(DeviceBase device, bool selected) : this(device)
        {
            _selected = selected;
        }

        public DeviceEventArgs(DeviceBase device, bool fromUndo, bool fromPaste, Guid originalUniqueId) : this(device)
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
        /// Device and its Shape are both read, so neither may be null. Optional parts format as
        /// empty text, so a selected undo device with no original id gives "Name Id: Selected ,
        /// Undo" followed by two trailing spaces.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0} {1}: {2} {3} {4} {5}", 
                Device.Name, 
                Device.Shape.UniqueId, 
                Selected == true ? "Selected" : "Not selected",
                IsDeviceFromUndo == true ? ", Undo" : string.Empty,
                IsDeviceFromPaste == true ? ", Paste" : string.Empty,
                OriginalUniqueId.Equals(Guid.Empty) == true ? string.Empty : ", Copied from " + OriginalUniqueId);
        }
    }
}
