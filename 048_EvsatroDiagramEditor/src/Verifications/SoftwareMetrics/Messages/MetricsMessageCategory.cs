/*
 * Defines the message category labelled Software Metrics, with no icon, under which metrics
 * messages are stored and cleared.
 */
namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Messages;

using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;

[TypeGuid("{1CF6849C-85F0-4245-A15C-269426A383EC}")]
internal class MetricsMessageCategory : IMetricsMessageCategory
{
    public string Text => "Software Metrics";

    public Icon? Icon => null;
}
