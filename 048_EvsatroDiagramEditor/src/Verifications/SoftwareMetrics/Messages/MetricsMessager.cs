/*
 * Reports software metrics findings. Add has the message factory build a message from an object
 * reference, a severity and formatted text. It then stores the message under the metrics category,
 * the same category ClearMetricsMessage clears before each compile.
 */
namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Messages;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CdsObjectsHelper.Messages;
using CodeObject;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;

[TypeGuid("{237B8F5E-805E-482A-8F4B-D5AA6110F1A1}")]
internal class MetricsMessager : IMetricsMessager
{
    private readonly IMessageStorage messageStorage;
    private readonly IMessageFactory messageFactory;
    private readonly IMetricsMessageCategory metricsMessageCategory;

    /// <summary>
    /// Without arguments, the shared Deps instances supply the storage, factory and category.
    /// </summary>
    public MetricsMessager()
        : this(Deps.MessageStorage, Deps.MessageFactory, Deps.MetricsMessageCategory)
    {
    }

    public MetricsMessager(IMessageStorage messageStorage, IMessageFactory messageFactory, IMetricsMessageCategory metricsMessageCategory)
    {
        Guard.IsNotNull(messageStorage);
        Guard.IsNotNull(messageFactory);
        Guard.IsNotNull(metricsMessageCategory);

        this.messageStorage = messageStorage;
        this.messageFactory = messageFactory;
        this.metricsMessageCategory = metricsMessageCategory;
    }

    /// <inheritdoc/>
    public void Add(ObjectRef objectRef, Severity severity, string textFormat, params object[] textArgs)
    {
        // The format and its arguments go to the factory unchanged; combining them is left to the
        // factory.
        var message = this.messageFactory.Create(objectRef, severity, textFormat, textArgs);

        this.messageStorage.AddMessage(this.metricsMessageCategory, message);
    }
}
