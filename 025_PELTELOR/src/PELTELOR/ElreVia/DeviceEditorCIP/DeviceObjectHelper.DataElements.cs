using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP
{
    partial class DeviceObjectHelper
    {
        /// <summary>
        /// Two data elements differ when their values differ, or, for structured elements, when
        /// their sub-elements differ in number or in any one of them.
        /// </summary>
        public static bool CheckChanged(IDataElement oldDataElement, IDataElement newDataElement)
        {
            if (oldDataElement.HasSubElements || newDataElement.HasSubElements)
            {
                if (!oldDataElement.HasSubElements || !newDataElement.HasSubElements || oldDataElement.SubElements.Count != newDataElement.SubElements.Count)
                {
                    return true;
                }
                for (int i = 0; i < oldDataElement.SubElements.Count; i++)
                {
                    if (CheckChanged(oldDataElement.SubElements[i], newDataElement.SubElements[i]))
                    {
                        return true;
                    }
                }
                return false;
            }
            return oldDataElement.Value != newDataElement.Value;
        }
    }
}
