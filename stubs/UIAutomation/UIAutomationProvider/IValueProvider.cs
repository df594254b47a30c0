// Stand-in for the framework's UI Automation provider library: the value pattern (an element's value as text).
namespace System.Windows.Automation.Provider
{
    public interface IValueProvider
    {
        void SetValue(string value);

        string Value { get; }

        bool IsReadOnly { get; }
    }
}
