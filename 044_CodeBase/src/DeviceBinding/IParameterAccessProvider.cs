namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// An attribute on a bound property whose value does not convert from text by itself: it
    /// reads and writes the parameter's text into the property's value.
    /// </summary>
    public interface IParameterAccessProvider
    {
        void SetText(object bindingValue, string text);

        string GetText(object bindingValue);
    }
}
