/*
 * Asks the device's redundancy service group for the states of both CPUs and maps the reply bytes,
 * one per CPU, to a CpusRedundancyStates pair.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public class GetCpusRedundancyStatesService : ICustomService
    {
        private const int CpusRedundancyInfoCommand = 2;

        public object Execute(IOnlineDevice10 device)
        {
            ICustomServiceWriter customServiceWriter = device.CreateCustomService(CommunicationServices.RedundantServiceGroup, CpusRedundancyInfoCommand, 0);
            byte[] content = device.ExecuteService(customServiceWriter).GetContent();

            // A one-byte reply covers only the first CPU, so the second is reported as
            // NotAvailable.
            if (content.Length == 1)
            {
                return new CpusRedundancyStates(((RedundantState)content[0]), RedundantState.NotAvailable);
            }
            else if (content.Length == 2)
            {
                return new CpusRedundancyStates(((RedundantState)content[0]), ((RedundantState)content[1]));
            }

            // An empty reply, or one longer than two bytes, yields ComError for both CPUs.
            return new CpusRedundancyStates(RedundantState.ComError, RedundantState.ComError);
        }
    }
}
