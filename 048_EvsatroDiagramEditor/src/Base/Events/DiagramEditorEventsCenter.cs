/*
 * Provides one shared hub, created by the static constructor, for announcing device insertion and
 * bounds changes. Callers pass a DeviceEventArgs to a Notify method, which raises the matching
 * event synchronously on the calling thread.
 */
#region namespaces

using System;

#endregion

namespace Evsatro.DiagramEditor.Base.Events
{
    public class DiagramEditorEventsCenter
    {
        #region Fields

        private static DiagramEditorEventsCenter _instance;

        #endregion

        #region Constructors

        static DiagramEditorEventsCenter()
        {
            _instance = new DiagramEditorEventsCenter();
        }

        #endregion

        #region Events

        public event EventHandler<DeviceEventArgs> DeviceInserted;

        public event EventHandler<DeviceEventArgs> DeviceBoundsChanged;

        #endregion

        #region Properties

        public static DiagramEditorEventsCenter Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// With no subscribers the call does nothing. Otherwise every handler runs before this
        /// returns, with the hub as sender.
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

        #endregion
    }
}
