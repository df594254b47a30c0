// Stand-in for the diagram library (Nevron.GraphicsCore): the styles a shape is drawn with (its
// fill, stroke and text) and the 2D matrix that places a shape in its parent. A style holds what
// is set; the view's plain GDI+ painting reads it.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Nevron.GraphicsCore
{
    /// <summary>The styles of a shape; an unset style leaves the shape drawn plainly.</summary>
    [Serializable]
    public class NStyle
    {
        public NFillStyle FillStyle { get; set; }

        public NStrokeStyle StrokeStyle { get; set; }

        public NTextStyle TextStyle { get; set; }
    }

    [Serializable]
    public abstract class NFillStyle
    {
        /// <summary>A brush that fills with this style (the caller disposes it).</summary>
        public abstract Brush CreateBrush(RectangleF bounds);
    }

    [Serializable]
    public class NColorFillStyle : NFillStyle
    {
        public NColorFillStyle(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override Brush CreateBrush(RectangleF bounds) => new SolidBrush(Color);
    }

    [Serializable]
    public class NImageFillStyle : NFillStyle
    {
        public NImageFillStyle(Image image)
        {
            Image = image;
        }

        public Image Image { get; set; }

        /// <summary>The image stretched over the shape's bounds.</summary>
        public override Brush CreateBrush(RectangleF bounds)
        {
            if (Image == null || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return new SolidBrush(Color.Transparent);
            }
            var brush = new TextureBrush(Image, WrapMode.Clamp);
            brush.TranslateTransform(bounds.X, bounds.Y);
            brush.ScaleTransform(bounds.Width / Image.Width, bounds.Height / Image.Height);
            return brush;
        }
    }

    /// <summary>How a line is dashed (the numbers are this stand-in's).</summary>
    public enum LinePattern
    {
        Solid = 0,
        Dot = 1
    }

    [Serializable]
    public class NStrokeStyle
    {
        public NStrokeStyle(Color color)
            : this(1, color)
        {
        }

        public NStrokeStyle(float width, Color color)
        {
            Width = width;
            Color = color;
        }

        public float Width { get; set; }

        public Color Color { get; set; }

        public LinePattern Pattern { get; set; }

        /// <summary>A pen that draws with this style (the caller disposes it).</summary>
        public Pen CreatePen()
        {
            return new Pen(Color, Width) { DashStyle = Pattern == LinePattern.Dot ? DashStyle.Dot : DashStyle.Solid };
        }
    }

    public enum HorzAlign
    {
        Left,
        Center,
        Right
    }

    public enum VertAlign
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>Where a text stands in its box.</summary>
    [Serializable]
    public class NStringFormatStyle
    {
        public HorzAlign HorzAlign { get; set; }

        public VertAlign VertAlign { get; set; }

        /// <summary>The GDI+ format of this alignment (the caller disposes it).</summary>
        public StringFormat CreateStringFormat()
        {
            return new StringFormat { Alignment = ToAlignment((int)HorzAlign), LineAlignment = ToAlignment((int)VertAlign) };
        }

        private static StringAlignment ToAlignment(int align) =>
            align == 0 ? StringAlignment.Near : align == 1 ? StringAlignment.Center : StringAlignment.Far;
    }

    [Serializable]
    public class NTextStyle
    {
        public NTextStyle(Font font, Color color)
        {
            Font = font;
            Color = color;
        }

        public Font Font { get; set; }

        public Color Color { get; set; }

        public NStringFormatStyle StringFormatStyle { get; } = new NStringFormatStyle();
    }

    /// <summary>
    /// An affine 2D matrix (m11, m12, m21, m22, dx, dy), as GDI+ writes one: a point (x, y) goes
    /// to (x * m11 + y * m21 + dx, x * m12 + y * m22 + dy).
    /// </summary>
    [Serializable]
    public class NMatrix2DF
    {
        private readonly float[] _elements;

        public NMatrix2DF(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            _elements = new[] { m11, m12, m21, m22, dx, dy };
        }

        /// <summary>A move by (dx, dy).</summary>
        public NMatrix2DF(float dx, float dy)
            : this(1, 0, 0, 1, dx, dy)
        {
        }

        /// <summary>A turn by the angle (in radians, as the callers compute it) about the pivot.</summary>
        public NMatrix2DF(float angle, NPointF pivot)
        {
            using (var matrix = new Matrix())
            {
                matrix.RotateAt((float)(angle * 180 / Math.PI), pivot);
                _elements = matrix.Elements;
            }
        }

        /// <summary>The GDI+ matrix of this one (the caller disposes it).</summary>
        public Matrix ToMatrix() => new Matrix(_elements[0], _elements[1], _elements[2], _elements[3], _elements[4], _elements[5]);

        /// <summary>This matrix followed by a move by (dx, dy).</summary>
        public NMatrix2DF MovedBy(float dx, float dy) => new NMatrix2DF(_elements[0], _elements[1], _elements[2], _elements[3], _elements[4] + dx, _elements[5] + dy);
    }
}
