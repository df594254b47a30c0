// Stand-in for the host platform: the object factories of the alarm configuration objects, as the frame's
// "add object" dialog finds them by their TypeGuid; the wizard page is the new object's name.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.AlarmConfigurationObjects
{
    public abstract class AlarmObjectFactory<T> : IObjectFactory where T : IObject, new()
    {
        protected AlarmObjectFactory(string stName)
        {
            Name = stName;
        }

        public string Name { get; }
        public Icon SmallIcon => null;
        public Type ObjectType => typeof(T);
        public Control CreateWizardPage() => new TextBox { Text = typeof(T).Name.Replace("Object", string.Empty), Dock = DockStyle.Top };
        public string GetObjectName(Control wizardPage) => wizardPage.Text;
        public IObject CreateObject(Control wizardPage, int nProjectHandle) => new T();
    }

    [TypeGuid("{701897B4-06C9-4375-8462-091333E49EFA}")]
    public class AlarmGroupObjectFactory : AlarmObjectFactory<AlarmGroupObject>
    {
        public AlarmGroupObjectFactory() : base("Alarm group") { }
    }

    [TypeGuid("{ED2EB01C-B36A-425C-B628-D7853CC58D98}")]
    public class AlarmClassObjectFactory : AlarmObjectFactory<AlarmClassObject>
    {
        public AlarmClassObjectFactory() : base("Alarm class") { }
    }

    [TypeGuid("{CBB51D4E-A291-4294-A2A2-C3278AA9FC4F}")]
    public class AlarmClassTemplateObjectFactory : AlarmObjectFactory<AlarmClassTemplateObject>
    {
        public AlarmClassTemplateObjectFactory() : base("Alarm class template") { }
    }
}
