/*
 * Asks the device for the redundancy states of both CPUs and maps the reply length to a result:
 * one byte gives the queried CPU's state with the remote one set to NotAvailable, two bytes give
 * both states, and any other length, empty included, gives ComError for both.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Communication {
  public class GetCpusRedundancyStatesService : ICustomService {
    private const int CpusRedundancyInfoCommand = 2;

    public object Execute(IOnlineDevice10 device) {
      var customService = device.CreateCustomService(0x10260005, CpusRedundancyInfoCommand, 0x00);
      var content = device.ExecuteService(customService);
      var contentResult = content.GetContent();

      if (contentResult.Length == 1) {
        return new CpusRedundancyStates((RedundantState)contentResult[0], RedundantState.NotAvailable);
      }

      if (contentResult.Length == 2) {
        var askedCpuState = (RedundantState)contentResult[0];
        var remoteCpuState = (RedundantState)contentResult[1];
        return new CpusRedundancyStates(askedCpuState, remoteCpuState);
      }
      return new CpusRedundancyStates(RedundantState.ComError, RedundantState.ComError);
    }
  }
}
