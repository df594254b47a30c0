/*
 * Base for typed views over an IDataElement. Assigning Parameter, directly or through the
 * constructor, first stores the element and then calls the subclass's Wrap to parse it. This order
 * matters because Wrap implementations check Exists, which reads the stored element.
 */
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    public abstract class ParamAdapter
    {
        private IDataElement _parameter;

        protected abstract void Wrap(IDataElement param);

        public ParamAdapter()
        { }

        public ParamAdapter(IDataElement param)
        {
            this.Parameter = param;
        }

        public bool Exists
        {
            get { return this.Parameter != null; }
        }

        public IDataElement Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                _parameter = value;
                Wrap(_parameter);
            }
        }

        public string Value
        {
            get
            {
                if (Exists)
                {
                    return this.Parameter.Value;
                }
                return null;
            }
        }
    }
}
