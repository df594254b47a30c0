namespace Evsatro.Utilities
{
    public class DeviceAllowed
    {
        /// <summary>
        /// The operationMode argument is stored as License; no separate operation-mode value is
        /// kept.
        /// </summary>
        public DeviceAllowed(string deviceId, string operationMode)
        {
            this.DeviceId = deviceId;
            this.License = operationMode;
        }
        // identity of the device that is allowed
        public string DeviceId { get; set; }

        // DevLic that needed to be able to add the device in the project
        public string License { get; set; }
    }
}
