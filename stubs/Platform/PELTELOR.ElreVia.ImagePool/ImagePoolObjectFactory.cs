// Stand-in for the host platform: the factory of image pool objects (an empty pool, named as the factory).
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ImagePool
{
    [TypeGuid("{394FA7D9-6F2F-4cd0-8FC5-6C3F0BBF1344}")]
    public class ImagePoolObjectFactory : IObjectFactory
    {
        public string Name => "Image Pool";

        public Icon SmallIcon => null;

        public Type ObjectType => typeof(ImagePoolObject);

        public Control CreateWizardPage() => null;

        public string GetObjectName(Control wizardPage) => Name;

        public IObject CreateObject(Control wizardPage, int nProjectHandle) => new ImagePoolObject();
    }
}
