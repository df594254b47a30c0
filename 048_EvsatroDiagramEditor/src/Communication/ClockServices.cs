/*
 * Sends a date and time, or an empty payload, to a device through one custom online service and
 * interprets the status code of a reply. Execute uses OptCode as the command, sending packed
 * date-time bytes only for code 1 with a non-empty DateTimeText, and returns the raw reply bytes.
 * VerifyErrorInServiceRequest reads the last reply byte as the status, shows the matching error
 * message and returns whether it showed one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using _3S.ElreVia.Core.Online;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Communication {
  public class ClockServices : ICustomService {
    #region Fields
    private int _optCode;
    private string _dateTimeText;
    /// <summary>
    /// Status values matched against the last reply byte; both values in groupOfInterError share
    /// the internal error message.
    /// </summary>
    private readonly int functionalityNotSupported = 24;
    private readonly int consistencyError = 34;
    private readonly List<int> groupOfInterError = new List<int>() { 1, 40 };
    #endregion

    #region Constructors
    public ClockServices(string dateTimeText, int optCode) {
      DateTimeText = dateTimeText;
      OptCode = optCode;
    }
    #endregion

    #region Properties
    public int OptCode {
      get { return _optCode; }
      set { _optCode = value; }
    }

    public string DateTimeText {
      get { return _dateTimeText; }
      set { _dateTimeText = value; }
    }

    /// <summary>
    /// Every value other than 1, negatives included, reads as 0.
    /// </summary>
    public int GetOptCode {
      get {
        switch (_optCode) {
          case 0:
            return 0;
          case 1:
            return 1;
          default:
            return 0;
        }
      }
    }
    #endregion

    #region Methods
    public bool VerifyErrorInServiceRequest(byte[] responseBytes, IOnlineDevice11 onlineDevice) {
      ArrayList responseCodeArray = new ArrayList();

      foreach (var item in responseBytes) {
        responseCodeArray.Add(Convert.ToInt32(item).ToString(CultureInfo.InvariantCulture));
      }

      string version;
      string descriptionUrl;
      string uniqueId = string.Empty;
      var DeviceIdentification = onlineDevice.GetTargetIdent(out version, out descriptionUrl, out uniqueId);

      // Without a target identification the method returns false before the reply is looked at.
      if (DeviceIdentification == null) return false;

      var deviceFW = new Version(DeviceIdentification.Version);

      // A last byte of 0 means success; nonzero codes that match none of the three cases below
      // also end in false.
      if (responseCodeArray.Count != 0 && responseCodeArray[responseCodeArray.Count - 1] != null && Convert.ToInt32(responseCodeArray[responseCodeArray.Count - 1], CultureInfo.CurrentCulture) != 0) {
        var responseCode = Convert.ToInt32(responseCodeArray[responseCodeArray.Count - 1], CultureInfo.CurrentCulture);
        if (groupOfInterError.Contains(responseCode)) {
          var internalErrorString = string.Format(CultureInfo.InvariantCulture, Resources.Strings.ClockServices_InternalError);
          AP.Deps.Engine.MessageService.Error(internalErrorString);
          return true;
        }
        if (responseCode == functionalityNotSupported) {
          var responseString = string.Format(CultureInfo.InvariantCulture, Resources.Strings.ClockServices_FunctionalityNotSupportedError, deviceFW);
          AP.Deps.Engine.MessageService.Error(responseString);
          return true;
        }
        if (responseCode == consistencyError) {
          var responseString = string.Format(CultureInfo.InvariantCulture, Resources.Strings.ClockServices_ConsistencyError);
          AP.Deps.Engine.MessageService.Error(responseString);
          return true;
        }
      }
      else if (responseCodeArray.Count == 0) {
        // An empty reply counts as the function not being supported, and the message names the
        // device firmware version.
        var responseString = string.Format(CultureInfo.InvariantCulture, Resources.Strings.ClockServices_FunctionalityNotSupportedError, deviceFW);
        AP.Deps.Engine.MessageService.Error(responseString);
        return true;
      }

      return false;
    }

    public object Execute(IOnlineDevice10 device) {
      // With custom services disabled nothing is sent and one zero byte is returned in place of a
      // reply.
      if (ConfigurationOptions.DisableCustomServices.Value) return new byte[1];
      var customService = device.CreateCustomService(0x10260008, _optCode, 0x00);
      byte[] dataTimeBytes = new byte[8];
      if (_optCode == 1 && !string.IsNullOrEmpty(_dateTimeText)) {
        var datetime = DateTime.Parse(_dateTimeText, CultureInfo.CurrentCulture);
        // Parsing follows the current culture and throws if the text doesn't match it; the digits
        // come out as day, month, four-digit year, hour, minute and second, 14 in all.
        var dateTimeNumber = datetime.Day.ToString("D2", CultureInfo.CurrentCulture) +
                             datetime.Month.ToString("D2", CultureInfo.CurrentCulture) +
                             datetime.Year.ToString("D4", CultureInfo.CurrentCulture) +
                             datetime.Hour.ToString("D2", CultureInfo.CurrentCulture) +
                             datetime.Minute.ToString("D2", CultureInfo.CurrentCulture) +
                             datetime.Second.ToString("D2", CultureInfo.CurrentCulture);
        int count = 0;
        // Each digit pair becomes one byte, so the first seven of the eight bytes are filled and
        // the last stays 0; the year splits into its century digits and its last two digits, and a
        // time of 14:07 gives bytes 14 and 7.
        for (int i = 0; i < dateTimeNumber.Length; i += 2) {
          dataTimeBytes[count] = Convert.ToByte(dateTimeNumber.Substring(i, 2), CultureInfo.CurrentCulture);
          count++;
        }
        customService.Write(dataTimeBytes);
      }
      else {
        customService.Write(string.Empty, Encoding.UTF8);
      }
      var content = device.ExecuteService(customService);

      var result = new ResumeNetwork.Content(content.GetContent());
      return result.Bytes;
    }
    #endregion
  }
}
