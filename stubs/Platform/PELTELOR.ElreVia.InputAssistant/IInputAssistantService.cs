// Stand-in for the host platform: the input assistant. Invoke shows its dialog over the categories it is given and
// gives the qualified name of the chosen item, or null when the user cancels.
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.InputAssistant
{
    public interface IInputAssistantService
    {
        string Invoke(IInputAssistantCategory[] categories, object filter, object argumentsFormatter, object target, object initialCategory, object initialItem, int nProjectHandle, Guid objectGuid, IWin32Window owner);
    }
}
