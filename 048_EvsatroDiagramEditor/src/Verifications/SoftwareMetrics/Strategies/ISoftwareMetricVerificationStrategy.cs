/*
 * Describes a software metric check as a maximum count and a used count, together with an error
 * message and an info message that callers can show.
 */
namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies
{
    public interface ISoftwareMetricVerificationStrategy
    {
        string ErrorMessage { get; }

        string InfoMessage { get; }

        int GetMaxCount();

        int GetUsedCount();
    }
}
