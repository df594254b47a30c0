/*
 * Declares how a software-metrics message is added: an object reference, a severity, format text
 * and its arguments.
 */
using CodeObject;
using _3S.ElreVia.Core.Messages;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Messages
{
    public interface IMetricsMessager
    {
        void Add(ObjectRef objectRef, Severity severity, string textFormat, params object[] textArgs);
    }
}
