using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>Written from its callers: finds the elements attached to a trend by their instance names.</summary>
    internal static class TrendWizardController
    {
        /// <summary>The element of the list with the instance name and its index; null (index -1) if there is none.</summary>
        internal static IVisualElem FindVisualElem(IVisualElemList list, string stInstanceName, out int iIndexInList)
        {
            iIndexInList = -1;
            if (list == null || string.IsNullOrEmpty(stInstanceName))
                return null;
            for (int i = 0; i < list.Count; ++i)
            {
                IVisualElem elem = list[i];
                if (elem != null && elem.InstanceName == stInstanceName)
                {
                    iIndexInList = i;
                    return elem;
                }
            }
            return null;
        }

        /// <summary>A creator that starts from the element of the instance name; null if the list has none.</summary>
        internal static IVisualElemCreator GetVisualElemCreator(IVisualElemList list, IVisualElemCreatorFactory factory, string stInstanceName)
        {
            int iIndex;
            IVisualElem elem = FindVisualElem(list, stInstanceName, out iIndex);
            return elem != null ? factory.CreateInstance(elem) : null;
        }
    }
}
