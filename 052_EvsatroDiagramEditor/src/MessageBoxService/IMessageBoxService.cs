/*
 * Shows a message, warning, error or question with caller-given button labels, and each call
 * returns a string.
 */
namespace Evsatro.DiagramEditor.MessageBoxService
{
    public interface IMessageBoxService
    {
        string ShowMessage(string message, params string[] buttons);
        string ShowWarning(string message, params string[] buttons);
        string ShowError(string message, params string[] buttons);
        string ShowQuestion(string message, params string[] buttons);
    }
}
