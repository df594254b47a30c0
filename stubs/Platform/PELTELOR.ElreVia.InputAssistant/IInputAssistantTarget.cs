// Stand-in for the host platform: what the input assistant is opened for: its categories, whether it is enabled, how
// the arguments of a chosen call are written, and the text it took.
namespace PELTELOR.ElreVia.InputAssistant
{
    public interface IInputAssistantTarget
    {
        IInputAssistantArgumentsFormatter ActionArgumentsFormatter { get; }

        IInputAssistantArgumentsFormatter FunctionArgumentsFormatter { get; }

        IInputAssistantArgumentsFormatter FunctionBlockArgumentsFormatter { get; }

        IInputAssistantArgumentsFormatter MethodArgumentsFormatter { get; }

        IInputAssistantArgumentsFormatter ProgramArgumentsFormatter { get; }

        bool IsEnabled { get; }

        IInputAssistantCategory[] GetInputAssistantCategories();

        void InputAssistantCompleted(string stText);
    }

    /// <summary>Writes the arguments of a call the input assistant inserts; no member of it is called yet.</summary>
    public interface IInputAssistantArgumentsFormatter
    {
    }
}
