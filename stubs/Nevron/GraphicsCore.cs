// Stand-in for the diagram library (Nevron.GraphicsCore): points and sizes in document units.
using System.Drawing;

namespace Nevron.GraphicsCore
{
    [System.Serializable]
    public struct NPointF
    {
        public NPointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public PointF ToPointF() => new PointF(X, Y);

        public static implicit operator PointF(NPointF point) => new PointF(point.X, point.Y);

        public static implicit operator NPointF(PointF point) => new NPointF(point.X, point.Y);
    }

    [System.Serializable]
    public struct NSizeF
    {
        public NSizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public enum NGraphicsUnit
    {
        Pixel
    }
}
