using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autobackup.Progressbar
{
    /// <summary>
    /// Progress bar drawn in its own colours: a BorderColor frame and, inside it, a bar in
    /// BarColor whose length is the share of Value between Minimum and Maximum.
    /// </summary>
    public class ColorProgressBar : Control
    {
        public enum FillStyles { Solid };

        private int ABMinimum = 0;
        private int ABMaximum = 100;
        private int ABValue = 0;
        private int ABStep = 10;
        private Color ABBarColor = SystemColors.Highlight;
        private Color ABBorderColor = Color.Black;
        private FillStyles ABFillStyle = FillStyles.Solid;

        public ColorProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public int Minimum
        {
            get { return ABMinimum; }
            set { ABMinimum = value; Invalidate(); }
        }

        /// <summary>
        /// Value is kept as it is when Maximum changes; the bar is drawn full when Value is past it.
        /// </summary>
        public int Maximum
        {
            get { return ABMaximum; }
            set { ABMaximum = value; Invalidate(); }
        }

        public int Value
        {
            get { return ABValue; }
            set { ABValue = value; Invalidate(); }
        }

        public int Step
        {
            get { return ABStep; }
            set { ABStep = value; }
        }

        public Color BarColor
        {
            get { return ABBarColor; }
            set { ABBarColor = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return ABBorderColor; }
            set { ABBorderColor = value; Invalidate(); }
        }

        public FillStyles FillStyle
        {
            get { return ABFillStyle; }
            set { ABFillStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The inner area is one pixel inside the border on each side. A range of zero or
            // less draws no bar.
            Rectangle inner = new Rectangle(1, 1, Width - 2, Height - 2);
            int range = ABMaximum - ABMinimum;
            if (range > 0 && ABValue > ABMinimum)
            {
                int barWidth = (int)((long)inner.Width * Math.Min(ABValue - ABMinimum, range) / range);
                using (SolidBrush barBrush = new SolidBrush(ABBarColor))
                {
                    e.Graphics.FillRectangle(barBrush, inner.X, inner.Y, barWidth, inner.Height);
                }
            }
            using (Pen borderPen = new Pen(ABBorderColor))
            {
                e.Graphics.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
            }
            base.OnPaint(e);
        }
    }
}
