namespace CodeBase.Customization
{
    /// <summary>
    /// A customized task value: its default and the values the user may choose.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public interface ITaskValue<T>
    {
        T DefaultValue { get; }

        T[] ValidValues { get; }

        bool IsReadOnly { get; }

        bool HasValue { get; }

        T Convert(string value);

        bool ValidadeValue(string value);
    }
}
