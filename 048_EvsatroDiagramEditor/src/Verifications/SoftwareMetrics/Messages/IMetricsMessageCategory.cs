namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Messages;

using _3S.ElreVia.Core.Messages;

/// <summary>
/// The message category the software metrics post to and clear before each build.
/// </summary>
public interface IMetricsMessageCategory : IMessageCategory
{
}
