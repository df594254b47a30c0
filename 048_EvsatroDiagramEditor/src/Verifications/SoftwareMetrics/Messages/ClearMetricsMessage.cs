/*
 * Runs before a compile and clears all messages under the software metrics category from the
 * message storage. Results from an earlier run therefore do not sit beside the new ones.
 */
namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Messages;

using _3S.ElreVia.Core.Messages;
using CommunityToolkit.Diagnostics;

internal class ClearMetricsMessage : NextoSystem.LanguageModel.Actions.IBeforeCompileNextoSystemAction
{
    private readonly IMessageStorage messageStorage;
    private readonly IMetricsMessageCategory metricsMessageCategory;

    public ClearMetricsMessage(IMessageStorage messageStorage, IMetricsMessageCategory metricsMessageCategory)
    {
        // Null arguments throw here, at construction, rather than later in Execute.
        Guard.IsNotNull(messageStorage);
        Guard.IsNotNull(metricsMessageCategory);

        this.messageStorage = messageStorage;
        this.metricsMessageCategory = metricsMessageCategory;
    }

    public void Execute()
    {
        this.messageStorage.ClearMessages(this.metricsMessageCategory);
    }
}
