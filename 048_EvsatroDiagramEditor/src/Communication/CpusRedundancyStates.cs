/*
 * Holds the redundancy state reported for the CPU that was queried and for its remote partner CPU.
 */
namespace Evsatro.DiagramEditor.Communication {
  public class CpusRedundancyStates {
    public CpusRedundancyStates(RedundantState askedCpuState, RedundantState remoteCpuState) {
      AskedCpuState = askedCpuState;
      RemoteCpuState = remoteCpuState;
    }

    public RedundantState AskedCpuState { get; private set; }

    public RedundantState RemoteCpuState { get; private set; }
  }
}
