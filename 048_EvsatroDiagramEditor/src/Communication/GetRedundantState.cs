/*
 * Reads the redundancy state of the queried CPU from the first reply byte, giving ComError when
 * the reply is empty; any further bytes are ignored.
 */
using _3S.ElreVia.Core.Online;
using Evsatro.DiagramEditor.Communication;

namespace Evsatro.DiagramEditor.Communication {
  public class GetRedundantState : ICustomService {
    #region ICustomService Members
    public object Execute(IOnlineDevice10 device) {
      ICustomServiceWriter customService = device.CreateCustomService(0x10260005, 1, 0x00);
      IServiceReader serviceReader = device.ExecuteService(customService);
      var contentResult = serviceReader.GetContent();
      if (contentResult.Length > 0) {
        return (RedundantState)contentResult[0];
      }
      return RedundantState.ComError;
    }
    #endregion
  }
}
