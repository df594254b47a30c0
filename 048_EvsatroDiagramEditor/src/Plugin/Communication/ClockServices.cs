namespace Evsatro.DiagramEditor.Plugin.Communication
{
    using _3S.ElreVia.Core.Device;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Class containing the custom service for the get and set time and date of NX4000.
    /// </summary>
    public class ClockServices : ICustomService
    {
        /// <summary>
        /// Get Time and Date Command
        /// </summary>
        public const int GetTimeAndDateCommand = 0;

        /// <summary>
        /// Set Time and Date Command
        /// </summary>
        public const int SetTimeAndDateCommand = 1;

        /// <summary>
        /// Object id of the clock service on the controller; it must match the firmware.
        /// </summary>
        private const long ClockServiceObjectId = 270925832L;

        private int _optCode;
        private bool _isWrite;
        private string _dateTimeText;
        /// <summary>
        /// Controller error codes found in the last response byte. Codes 1 and 40 are both reported
        /// as an internal error.
        /// </summary>
        private int functionalityNotSupported = 24;
        private int consistencyError = 34;
        private List<int> groupOfInterError = new List<int>() { 1, 40 };

        /// <summary>
        /// Initializes a new instance of the <see cref="ClockServices"/> class.
        /// </summary>
        /// <param name="dateTimeText">The date time text.</param>
        /// <param name="optCode">The opt code.</param>
        /// <param name="isWrite">if set to <c>true</c> [is write].</param>
        public ClockServices(string dateTimeText, int optCode, bool isWrite)
        {
            this.DateTimeText = dateTimeText;
            this.OptCode = optCode;
            this.IsWrite = isWrite;
        }

        /// <summary>
        /// Gets or sets the opt code.
        /// </summary>
        /// <value>The opt code.</value>
        public int OptCode
        {
            get
            {
                return this._optCode;
            }

            set
            {
                this._optCode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is write.
        /// </summary>
        /// <value><c>true</c> if this instance is write; otherwise, <c>false</c>.</value>
        public bool IsWrite
        {
            get
            {
                return this._isWrite;
            }

            set
            {
                this._isWrite = value;
            }
        }

        /// <summary>
        /// Gets or sets the date time text.
        /// </summary>
        /// <value>The date time text.</value>
        public string DateTimeText
        {
            get
            {
                return this._dateTimeText;
            }

            set
            {
                this._dateTimeText = value;
            }
        }

        /// <summary>
        /// Gets the get opt code.
        /// </summary>
        /// <value>The get opt code.</value>
        public int GetOptCode
        {
            get
            {
                // Any value other than the two known commands maps to 0, the get command.
                switch (this._optCode)
                {
                    case GetTimeAndDateCommand:
                        return GetTimeAndDateCommand;
                    case SetTimeAndDateCommand:
                        return SetTimeAndDateCommand;
                }

                return 0;
            }
        }

        /// <summary>
        /// Verifies the error in service request.
        /// </summary>
        /// <param name="responseBytes">The response bytes.</param>
        /// <param name="onlineDevice">The online device.</param>
        /// <returns>
        /// result.
        /// </returns>
        public bool VerifyErrorInServiceRequest(byte[] responseBytes, _3S.ElreVia.Core.Online.IOnlineDevice11 onlineDevice)
        {
            ArrayList responseBytesText = new ArrayList();
            foreach (byte payload in responseBytes)
            {
                // Convert it to an integer, then a string.
                responseBytesText.Add(Convert.ToInt32(payload, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }

            string plcType = null;
            string plcVersion = null;
            string profileName = string.Empty;
            IDeviceIdentification deviceId = onlineDevice.GetTargetIdent(ref plcType, ref plcVersion, ref profileName);
            if (deviceId is null)
            {
                return false;
            }

            // Throws if the device reports a version string that is not in the form Version
            // accepts.
            Version deviceVersion = new Version(deviceId.Version);

            // Only the last response byte carries the status. A value of 0, or an unknown code,
            // means no error.
            if (responseBytesText.Count != 0 && responseBytesText[responseBytesText.Count - 1] != null && Convert.ToInt32(responseBytesText[responseBytesText.Count - 1], CultureInfo.CurrentCulture) != 0)
            {
                var error = Convert.ToInt32(responseBytesText[responseBytesText.Count - 1], CultureInfo.CurrentCulture);

                if (this.groupOfInterError.Contains(error))
                {
                    VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.ClockServices_InternalError));
                    return true;
                }

                if (error == this.functionalityNotSupported)
                {
                    VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.ClockServices_FunctionalityNotSupportedError, deviceVersion));
                    return true;
                }

                if (error == this.consistencyError)
                {
                    VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.ClockServices_ConsistencyError));
                    return true;
                }
            }
            else if (responseBytesText.Count == 0)
            {
                VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.ClockServices_FunctionalityNotSupportedError, deviceVersion));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Executes the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>result.</returns>
        public object Execute(_3S.ElreVia.Core.Online.IOnlineDevice10 device)
        {
            long objectId = ClockServiceObjectId;

            _3S.ElreVia.Core.Online.ICustomServiceWriter customService = ((_3S.ElreVia.Core.Online.IOnlineDevice)device).CreateCustomService(objectId, this._optCode, 0);
            // Eight bytes hold day, month, two bytes of year, hour, minute and second. Each is one
            // pair of decimal digits, so 2024 becomes bytes 20 and 24.
            byte[] result = new byte[8];
            if (this._optCode == SetTimeAndDateCommand && !string.IsNullOrEmpty(this._dateTimeText))
            {
                // Parsed with the current culture, so the text must use the local date format.
                // Invalid text throws.
                DateTime dateTime = DateTime.Parse(this._dateTimeText, CultureInfo.CurrentCulture);
                string dateTimeToBinary = dateTime.Day.ToString("D2", CultureInfo.CurrentCulture) +
                    dateTime.Month.ToString("D2", CultureInfo.CurrentCulture) +
                    dateTime.Year.ToString("D4", CultureInfo.CurrentCulture) +
                    dateTime.Hour.ToString("D2", CultureInfo.CurrentCulture) +
                    dateTime.Minute.ToString("D2", CultureInfo.CurrentCulture) +
                    dateTime.Second.ToString("D2", CultureInfo.CurrentCulture);

                int position = 0;
                for (int i = 0; i < dateTimeToBinary.Length; i += 2)
                {
                    result[position] = Convert.ToByte(dateTimeToBinary.Substring(i, 2), CultureInfo.CurrentCulture);
                    position++;
                }

                customService.Write(result);
            }
            else
            {
                // A get request, or a set with no text, sends an empty payload.
                customService.Write(string.Empty, System.Text.Encoding.UTF8);
            }

            ResumeNetwork.Content serviceResult = new ResumeNetwork.Content(((_3S.ElreVia.Core.Online.IOnlineDevice)device).ExecuteService(customService).GetContent());
            return serviceResult.Bytes;
        }
    }
}
