// Stand-in for the host platform: the engine's resource manager, reading icons embedded in a plug-in assembly.
using System;
using System.Drawing;
using System.IO;

namespace PELTELOR.ElreVia.Core
{
    public class ResourceManager
    {
        /// <summary>A string of the resources named after the type (its full name), in the current UI culture.</summary>
        public string GetString(Type type, string stKey)
        {
            return new System.Resources.ResourceManager(type).GetString(stKey);
        }

        public Icon GetIcon(Type type, string stResourceName)
        {
            using (Stream stream = type.Assembly.GetManifestResourceStream(stResourceName))
            {
                return stream == null ? null : new Icon(stream);
            }
        }
    }
}
