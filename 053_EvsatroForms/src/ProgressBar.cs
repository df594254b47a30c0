using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Evsatro.Forms
{
    /// <summary>
    /// A progress bar filled with a gradient from <see cref="StartColor"/> to <see cref="EndColor"/>.
    /// </summary>
    public class ProgressBar : Control
    {
        private int minValue;
        private int maxValue = 100;
        private int value;
        private Color startColor = Color.DeepSkyBlue;
        private Color endColor = Color.DeepSkyBlue;

        public ProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the bar is animated; the bar draws the same either way.
        /// </summary>
        public bool Animate { get; set; }

        public Color StartColor
        {
            get { return startColor; }
            set { startColor = value; Invalidate(); }
        }

        public Color EndColor
        {
            get { return endColor; }
            set { endColor = value; Invalidate(); }
        }

        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; Invalidate(); }
        }

        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the progress, kept between <see cref="MinValue"/> and <see cref="MaxValue"/>.
        /// </summary>
        public int Value
        {
            get { return value; }
            set { this.value = Math.Max(minValue, Math.Min(maxValue, value)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int range = Math.Max(1, maxValue - minValue);
            int width = (int)((long)ClientSize.Width * (value - minValue) / range);
            if (width <= 0 || ClientSize.Height <= 0)
            {
                return;
            }
            var bar = new Rectangle(0, 0, width, ClientSize.Height);
            using (var brush = new LinearGradientBrush(new Rectangle(0, 0, ClientSize.Width, ClientSize.Height), startColor, endColor, LinearGradientMode.Horizontal))
            {
                e.Graphics.FillRectangle(brush, bar);
            }
        }
    }
}
