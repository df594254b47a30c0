/*
 * Sends one custom online service request to a PLC with an operation code and turns the
 * single-byte reply into a message. A caller constructs it with an op code, calls Execute on an
 * online device, then reads HasError, which starts true and is cleared only when the reply is 254.
 * The static TranslateCPUResponse maps known reply codes to localized texts, passes 0 and 1
 * through unchanged, and gives a generic error for anything else.
 */
#region

using System;
using System.Globalization;
using System.Text;
using CodeBase;
using CodeBase.Customization;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;

#endregion

namespace Evsatro.DiagramEditor.Cluster
{
    /// <summary>
    ///     Service for synchronizing the project PLC configurations
    /// </summary>
    public class ProjectSyncService : ICustomService
    {
        const int Disable = 0x00;
        const int Enable = 0x01;
        const int ReadCmd = 0xFF;

        private bool _hasError;

        private readonly int _optCode;

        public ProjectSyncService(int optCode)
        {
            _optCode = optCode;
            _hasError = true;
        }

        public int GetOptCode
        {
            get
            {
                // Only the three known codes pass through; anything else is sent as Disable, e.g.
                // an op code of 5 becomes 0.
                switch (_optCode)
                {
                    case Disable:
                        return Disable;
                    case Enable:
                        return Enable;
                    case ReadCmd:
                        return ReadCmd;
                    default:
                        return Disable;
                }
            }
        }

        public bool HasError
        {
            get { return _hasError; }
        }

        public static string TranslateCPUResponse(string response)
        {
            switch (response)
            {
                case "254":
                    return Strings.CluConfService_SendindSuccess;
                case "252":
                    return String.Format(CultureInfo.InvariantCulture,
                        Strings.CluConfService_SendingError, Strings.CluConfService_AppIsRunning);
                case "251":
                    return String.Format(CultureInfo.InvariantCulture,
                        Strings.CluConfService_SendingError, StringsLocal.ClusterConfiguration_RemoveApplication);
                case "250":

                   return String.Format(CultureInfo.InvariantCulture,
                       Strings.CluConfService_SendingError, Oem.GetString("ClusterConfiguration_NotSupported"));
                case "0":
                    return "0";
                case "1":
                    return "1";
                default:
                    return String.Format(CultureInfo.InvariantCulture,
                        Strings.CluConfService_SendingError_Generic);
            }
        }


        public object Execute(_3S.ElreVia.Core.Online.IOnlineDevice10 device)
        {
            _3S.ElreVia.Core.Online.ICustomServiceWriter serviceWriter = device.CreateCustomService(
                270925827L, GetOptCode, 0);
            // The request carries no data beyond the op code: an empty UTF-8 string.
            serviceWriter.Write(String.Empty, Encoding.UTF8);
            _3S.ElreVia.Core.Online.IServiceReader serviceReader = device.ExecuteService(serviceWriter);
            var response = String.Empty;
            // Each byte overwrites the text, so response ends up as the decimal form of the last
            // byte only; an empty reply leaves it empty, which translates to the generic error.
            foreach (byte b in serviceReader.GetContent())
                response = b.ToString(CultureInfo.InvariantCulture);

            // 254 is the only reply that clears the error flag.
            if (response.Equals("254"))
            {
                _hasError = false;
            }

            return TranslateCPUResponse(String.Format(CultureInfo.InvariantCulture, response));
        }
    }
}
