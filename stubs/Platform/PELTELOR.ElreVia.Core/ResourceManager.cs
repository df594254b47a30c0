// Stand-in for the host platform: the engine's resource manager, reading icons embedded in a plug-in assembly.
using System;
using System.Drawing;
using System.IO;

namespace PELTELOR.ElreVia.Core
{
    public class ResourceManager
    {
        public Icon GetIcon(Type type, string stResourceName)
        {
            using (Stream stream = type.Assembly.GetManifestResourceStream(stResourceName))
            {
                return stream == null ? null : new Icon(stream);
            }
        }
    }
}
