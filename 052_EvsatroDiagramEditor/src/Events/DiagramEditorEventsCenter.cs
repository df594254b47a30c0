using System;

namespace Evsatro.DiagramEditor.Events
{
    //Since there is no general way (or at least that we know of) to notify all subscribers for
    //the shape created event at the init time of the device, we need to create an event handling
    //mechanism that provides us with that functionality
    public class DiagramEditorEventsCenter
    {
        /// <summary>
        /// Created once in the static constructor and shared by every editor in the process.
        /// </summary>
        private static DiagramEditorEventsCenter _instance;

        static DiagramEditorEventsCenter()
        {
            _instance = new DiagramEditorEventsCenter();
        }

        public static DiagramEditorEventsCenter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Runs the handlers on the calling thread; when nobody has subscribed, the call does
        /// nothing.
        /// </summary>
        public void NotifyDeviceInserted(DeviceEventArgs args)
        {
            if (DeviceInserted != null)
            {
                DeviceInserted(this, args);
            }
        }

        public void NotifyDeviceBoundsChanged(DeviceEventArgs args)
        {
            if (DeviceBoundsChanged != null)
            {
                DeviceBoundsChanged(this, args);
            }
        }

        /// <summary>
        /// Subscribers are held by the static instance for the whole process, so they stay alive
        /// until they unsubscribe.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceInserted;
        public event EventHandler<DeviceEventArgs> DeviceBoundsChanged;
    }
}
