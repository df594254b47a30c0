// Stand-in for the host platform: the scripting API of a device parameter's data elements.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ScriptEngine.BasicFunctionality
{
    public interface IScriptDataElement
    {
        object parent { get; }

        IScriptDeviceParameter parameter { get; }

        string identifier { get; }

        string visible_name { get; }

        string description { get; }

        string unit { get; }

        long bit_size { get; }

        string user_comment { get; set; }

        bool has_sub_elements { get; }

        bool is_range_type { get; }

        bool is_enumeration { get; }

        bool is_union { get; }

        bool can_access_online { get; }

        bool is_mappable_io { get; }

        IScriptIoMapping io_mapping { get; }

        IScriptDataElement this[string stIdentifier] { get; }

        bool contains(string stIdentifier);

        bool contains(IScriptDataElement sub_element);

        string read_online_value(int nTimeOut);

        void write_online_value(string valueToWrite);
    }

    public interface IScriptDataElement2 : IScriptDataElement
    {
    }

    public interface IScriptCompoundDataElement : IScriptDataElement, IList<IScriptDataElement>
    {
    }

    public interface IScriptValueDataElement : IScriptDataElement
    {
        string default_value { get; }

        string value { get; set; }

        string base_type { get; }
    }

    public interface IScriptRangeDataElement : IScriptValueDataElement
    {
        string min_value { get; }

        string max_value { get; }
    }

    public interface IScriptEnumerationDataElement : IScriptValueDataElement
    {
        IScriptEnumerationValue enum_value { get; set; }

        IEnumerable<IScriptEnumerationValue> allowed_values { get; }

        int value_index { get; set; }

        IScriptEnumerationValue read_online_enum_value(int nTimeout);

        void write_online_value(IScriptEnumerationValue valueToWrite);
    }

    public interface IScriptEnumerationValue
    {
        string value { get; }

        int index { get; }

        string visible_name { get; }
    }

    public interface IScriptIoMapping
    {
        string iec_address { get; }
    }
}
