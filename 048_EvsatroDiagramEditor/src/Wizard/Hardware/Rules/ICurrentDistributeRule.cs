/*
 * A distribute rule that also exposes a total current as an integer.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules
{
    public interface ICurrentDistributeRule : IDistributeRule
    {
        int TotalCurrent { get; }
    }
}
