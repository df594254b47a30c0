// Stand-in for the host platform: loads a bitmap embedded in the assembly of a type, with the colour of one
// pixel made transparent.
using System;
using System.Drawing;

namespace _3S.ElreVia.Utilities
{
    public static class ResourceHelper
    {
        public static Bitmap LoadBitmap(Type type, string stResourceName, Point transparentPixel)
        {
            using (var stream = type.Assembly.GetManifestResourceStream(stResourceName))
            {
                var bitmap = new Bitmap(stream);
                bitmap.MakeTransparent(bitmap.GetPixel(transparentPixel.X, transparentPixel.Y));
                return bitmap;
            }
        }
    }
}
