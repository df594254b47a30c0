using System.Linq;
using _3S.ElreVia.Core;
using CodeBase.MessageService;

namespace Evsatro.DiagramEditor.Customizations.Messages {
  internal class LoginMessageService : CustomMessageService {

    /// <summary>
    /// Messages type string, for which the Masterool tries to delete the PLC application when download it on other PLC
    /// should be auto-confirmed. This avoids double-queries on the user to do the same action and eases the download process.
    /// </summary>
    private static readonly string[] _messageKeyFilter = new[] { 
      "PromptDeletePLCApplications", "PromptDeletePLCApplicationsCancelDownload"};

    private static readonly string _warnUserOnlineChangeKey = "QueryLocationChangedFullDownload";

    public override PromptResult Prompt(string stMessage, 
                                        object[] items, 
                                        PromptChoice choice, 
                                        PromptResult defaultResult, 
                                        out bool[] selection, 
                                        string stMessageKey, 
                                        params object[] messageArguments) {
      if (_messageKeyFilter.Contains(stMessageKey)) {
        // One flag per item; an empty item list gives an empty selection.
        selection = new bool[items.Length];
        for (int index = 0; index < items.Length; index++)
          selection[index] = true;
        return defaultResult;
      }
      // Every other prompt follows the normal behavior.
      return base.Prompt(stMessage, items, choice, defaultResult, out selection, stMessageKey, messageArguments);
    }

    public override PromptResult PromptWithDetails(string stMessage,
                                                   PromptChoice choice,
                                                   PromptResult defaultResult,
                                                   System.EventHandler detailsClickHandler,
                                                   System.EventArgs detailsClickArgs,
                                                   string stMessageKey,                                                
                                                   params object[] messageArguments) {

      //CDS-37280 - online change automatically: "Overwrite information in the PLC?" should be auto confirm
      if (stMessageKey == _warnUserOnlineChangeKey) {
        // Returns the default result without showing the prompt.
        return defaultResult;
      }
      return base.PromptWithDetails(stMessage, choice, defaultResult, detailsClickHandler, detailsClickArgs, stMessageKey, messageArguments);
    }
  }
}
