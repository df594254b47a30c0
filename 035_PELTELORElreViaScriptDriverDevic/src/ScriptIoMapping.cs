using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>The I/O mapping of a mappable data element: its IEC address and the variable mapped to it.</summary>
    public class ScriptIoMapping : IScriptIoMapping
    {
        private readonly ScriptBaseDataElement _element;

        internal ScriptIoMapping(ScriptBaseDataElement element)
        {
            _element = element;
        }

        public string iec_address
        {
            get { return _element.DataElement.IoMapping.IecAddress; }
        }

        public string variable
        {
            get { return _element.DataElement.IoMapping.Variable; }
            set { _element.PerformWithWriteableCopy(element => element.IoMapping.Variable = value); }
        }
    }
}
