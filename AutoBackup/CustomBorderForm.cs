using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ABSetConfiguration;

namespace AutoBackup
{
    /// <summary>
    /// Form that draws its own window frame from a <see cref="FormStyle" />.
    /// </summary>
    /// <remarks>
    /// Mono on X11 keeps a non-client area from WM_NCCALCSIZE but gives no way to paint it, so
    /// the frame is not a real non-client area. Once EnableNonClientAreaPaint is set, the form
    /// becomes borderless and draws the frame in its own client area, and the client area of the
    /// designer (controls, background) is moved inside ClientAreaPadding. This looks and behaves
    /// the same on Windows and under Mono, with or without a window manager.
    /// </remarks>
    public class CustomBorderForm : Form
    {
        // Hit-test codes of the Win32 WM_NCHITTEST message, used for NonClientMouseEventArgs.
        private const int HTNOWHERE = 0;
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;
        private const int HTMINBUTTON = 8;
        private const int HTMAXBUTTON = 9;
        private const int HTCLOSE = 20;

        /// <summary>
        /// The caption buttons in their order from the right edge.
        /// </summary>
        private static readonly int[] CaptionButtons = { HTCLOSE, HTMAXBUTTON, HTMINBUTTON };

        private FormStyle _formStyle;
        private int _formWidth;
        private int _formHeight;
        private float _fontScaleFactor = 1;
        private bool _closeButton = true;
        private bool _nonClientAreaDoubleBuffering;
        private bool _enableNonClientAreaPaint;
        private bool _useFormStyleManager;

        /// <summary>
        /// The caption button under the mouse and the one held down, as hit-test codes.
        /// </summary>
        private int _hoverButton = HTNOWHERE;
        private int _pressedButton = HTNOWHERE;
        /// <summary>
        /// While the title strip is dragged, the mouse position relative to the window.
        /// </summary>
        private bool _dragging;
        private Point _dragOffset;

        public CustomBorderForm()
        {
            // The stretched frame has to be drawn again at every size.
            ResizeRedraw = true;
        }

        /// <summary>
        /// Gets or sets the style the frame is drawn from.
        /// </summary>
        public FormStyle FormStyle
        {
            get { return _formStyle; }
            set
            {
                _formStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the outer width of the window, frame included. Zero keeps the designer's
        /// client width inside the frame. It takes effect when EnableNonClientAreaPaint is set.
        /// </summary>
        public int FormWidth
        {
            get { return _formWidth; }
            set { _formWidth = value; }
        }

        /// <summary>
        /// Gets or sets the outer height of the window, frame included. Zero keeps the designer's
        /// client height inside the frame. It takes effect when EnableNonClientAreaPaint is set.
        /// </summary>
        public int FormHeight
        {
            get { return _formHeight; }
            set { _formHeight = value; }
        }

        /// <summary>
        /// Gets or sets the DPI factor of the derived form's fonts. The title font is scaled by it
        /// as well.
        /// </summary>
        public float FontScaleFactor
        {
            get { return _fontScaleFactor; }
            set
            {
                _fontScaleFactor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the close button is shown. True by default.
        /// </summary>
        public bool CloseButton
        {
            get { return _closeButton; }
            set
            {
                _closeButton = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the frame is drawn into a buffer first and then copied to the
        /// window in one piece.
        /// </summary>
        public bool NonClientAreaDoubleBuffering
        {
            get { return _nonClientAreaDoubleBuffering; }
            set { _nonClientAreaDoubleBuffering = value; }
        }

        /// <summary>
        /// Gets or sets whether the form draws its frame from FormStyle. Set it after
        /// InitializeComponent: setting it to true makes the form borderless, moves the controls
        /// by ClientAreaPadding and gives the window its FormWidth and FormHeight. Setting it back
        /// to false only stops the drawing.
        /// </summary>
        public bool EnableNonClientAreaPaint
        {
            get { return _enableNonClientAreaPaint; }
            set
            {
                if (value && !_enableNonClientAreaPaint && _formStyle != null)
                    MakeFrame();
                _enableNonClientAreaPaint = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the style would come from a style manager. This program has none,
        /// so the form always draws its own FormStyle.
        /// </summary>
        public bool UseFormStyleManager
        {
            get { return _useFormStyleManager; }
            set { _useFormStyleManager = value; }
        }

        /// <summary>
        /// True while the frame is drawn.
        /// </summary>
        private bool HasFrame
        {
            get { return _enableNonClientAreaPaint && _formStyle != null; }
        }

        /// <summary>
        /// The part of the window inside the frame, in window coordinates.
        /// </summary>
        private Rectangle ClientArea
        {
            get
            {
                Padding padding = _formStyle.ClientAreaPadding;
                return new Rectangle(padding.Left, padding.Top, Width - padding.Horizontal, Height - padding.Vertical);
            }
        }

        private void MakeFrame()
        {
            Padding padding = _formStyle.ClientAreaPadding;
            // Read before the border changes: this is the client size the designer set.
            Size clientSize = ClientSize;

            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            foreach (Control control in Controls)
                control.Location = new Point(control.Left + padding.Left, control.Top + padding.Top);
            Size = new Size(_formWidth > 0 ? _formWidth : clientSize.Width + padding.Horizontal,
                _formHeight > 0 ? _formHeight : clientSize.Height + padding.Vertical);
            ResumeLayout();
        }

        /// <summary>
        /// Returns the style of a caption button, or null when the button is not shown.
        /// </summary>
        private ButtonStyle GetButtonStyle(int hitTest)
        {
            switch (hitTest)
            {
                case HTCLOSE:
                    return _closeButton ? _formStyle.CloseButton : null;
                case HTMAXBUTTON:
                    if (!MaximizeBox)
                        return null;
                    return WindowState == FormWindowState.Maximized ? _formStyle.RestoreButton : _formStyle.MaximizeButton;
                case HTMINBUTTON:
                    return MinimizeBox ? _formStyle.MinimizeButton : null;
            }
            return null;
        }

        /// <summary>
        /// Returns where a caption button sits. The shown buttons are laid out from the right
        /// edge: close, then maximize or restore, then minimize.
        /// </summary>
        private Rectangle GetButtonBounds(int hitTest)
        {
            int right = Width;
            foreach (int button in CaptionButtons)
            {
                ButtonStyle style = GetButtonStyle(button);
                if (style == null)
                    continue;
                Rectangle bounds = new Rectangle(right - style.Margin.Right - style.Size.Width, style.Margin.Top,
                    style.Size.Width, style.Size.Height);
                if (button == hitTest)
                    return bounds;
                right = bounds.Left - style.Margin.Left;
            }
            return Rectangle.Empty;
        }

        private int HitTest(Point point)
        {
            foreach (int button in CaptionButtons)
            {
                if (GetButtonBounds(button).Contains(point))
                    return button;
            }
            if (point.Y < _formStyle.ClientAreaPadding.Top)
                return HTCAPTION;
            return HTCLIENT;
        }

        /// <summary>
        /// Paints a background image in the client area only, with the area's top left corner as
        /// its origin, so that it sits where the designer placed it. A plain back colour is painted
        /// as usual, which keeps it right for transparent child controls too.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!HasFrame || BackgroundImage == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            GraphicsState state = e.Graphics.Save();
            e.Graphics.SetClip(ClientArea);
            e.Graphics.TranslateTransform(_formStyle.ClientAreaPadding.Left, _formStyle.ClientAreaPadding.Top);
            base.OnPaintBackground(e);
            e.Graphics.Restore(state);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasFrame)
                return;

            Rectangle bounds = new Rectangle(0, 0, Width, Height);
            using (Region frame = new Region(bounds))
            {
                frame.Exclude(ClientArea);
                if (_nonClientAreaDoubleBuffering)
                {
                    // The buffer stays transparent over the client area.
                    using (Bitmap buffer = new Bitmap(Width, Height))
                    {
                        using (Graphics g = Graphics.FromImage(buffer))
                            PaintNonClientArea(new NonClientPaintEventArgs(g, bounds, frame));
                        e.Graphics.DrawImage(buffer, bounds);
                    }
                }
                else
                {
                    PaintNonClientArea(new NonClientPaintEventArgs(e.Graphics, bounds, frame));
                }
            }
        }

        /// <summary>
        /// Draws the frame image, the icon, the title and the caption buttons.
        /// </summary>
        private void PaintNonClientArea(NonClientPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            GraphicsState state = g.Save();
            g.SetClip(e.ClipRegion, CombineMode.Intersect);
            // Stretched pieces are copied pixel for pixel, without blending into their
            // neighbours.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            DrawImage(g, _formStyle.NormalState, e.Bounds);
            g.InterpolationMode = InterpolationMode.Default;
            g.PixelOffsetMode = PixelOffsetMode.Default;

            Padding iconPadding = _formStyle.IconPadding;
            Size iconSize = SystemInformation.SmallIconSize;
            int titleLeft = iconPadding.Left;
            if (Icon != null)
            {
                g.DrawIcon(Icon, new Rectangle(iconPadding.Left, iconPadding.Top, iconSize.Width, iconSize.Height));
                titleLeft += iconSize.Width + iconPadding.Right;
            }

            int titleRight = Width;
            foreach (int button in CaptionButtons)
            {
                ButtonStyle style = GetButtonStyle(button);
                if (style == null)
                    continue;
                Rectangle buttonBounds = GetButtonBounds(button);
                DrawImage(g, GetButtonState(button, style), buttonBounds);
                titleRight = buttonBounds.Left;
            }

            Font titleFont = _formStyle.TitleFont ?? Font;
            using (Font font = new Font(titleFont.FontFamily, titleFont.Size * _fontScaleFactor, titleFont.Style, titleFont.Unit))
            using (Brush brush = new SolidBrush(_formStyle.TitleColor))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                RectangleF titleBounds = RectangleF.FromLTRB(titleLeft, 0, titleRight, _formStyle.ClientAreaPadding.Top);
                g.DrawString(Text, font, brush, titleBounds, format);
            }

            g.Restore(state);
        }

        /// <summary>
        /// Returns the image a shown caption button has now: disabled with the form, active while
        /// held down with the mouse over it, hover while the mouse is over it, or normal.
        /// </summary>
        private ImageStyle GetButtonState(int button, ButtonStyle style)
        {
            if (!Enabled)
                return style.DisabledState;
            if (_hoverButton == button)
                return _pressedButton == button ? style.ActiveState : style.HoverState;
            return style.NormalState;
        }

        private static void DrawImage(Graphics g, ImageStyle style, Rectangle bounds)
        {
            Image image = style.Image;
            if (image == null)
                return;
            if (style.SizeMode != ImageSizeMode.Stretched)
            {
                g.DrawImage(image, new Rectangle(bounds.Location, image.Size));
                return;
            }

            // Nine pieces: the corners keep their size, the edges stretch along their length and
            // the middle both ways. Each piece is given by its corner points: libgdiplus (Mono)
            // ignores the scaling of the rectangle overload when one side keeps its size.
            Padding margins = style.StretchMargins;
            int[] sourceX = { 0, margins.Left, image.Width - margins.Right, image.Width };
            int[] sourceY = { 0, margins.Top, image.Height - margins.Bottom, image.Height };
            int[] targetX = { bounds.Left, bounds.Left + margins.Left, bounds.Right - margins.Right, bounds.Right };
            int[] targetY = { bounds.Top, bounds.Top + margins.Top, bounds.Bottom - margins.Bottom, bounds.Bottom };
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    Point[] target =
                    {
                        new Point(targetX[column], targetY[row]),
                        new Point(targetX[column + 1], targetY[row]),
                        new Point(targetX[column], targetY[row + 1])
                    };
                    g.DrawImage(image, target,
                        Rectangle.FromLTRB(sourceX[column], sourceY[row], sourceX[column + 1], sourceY[row + 1]),
                        GraphicsUnit.Pixel);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (HasFrame)
            {
                NonClientMouseEventArgs args = new NonClientMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, HitTest(e.Location));
                OnNonClientMouseDown(args);
                if (args.Handled)
                    return;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A left press on a caption button holds it down until the mouse is released; a left
        /// press on the rest of the title strip starts moving the window.
        /// </summary>
        private void OnNonClientMouseDown(NonClientMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.HitTest == HTCLIENT)
                return;
            if (e.HitTest == HTCAPTION)
            {
                _dragging = true;
                _dragOffset = e.Location;
            }
            else
            {
                _pressedButton = e.HitTest;
                _hoverButton = e.HitTest;
                InvalidateTitleStrip();
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (HasFrame)
            {
                if (_dragging)
                {
                    Point mouse = MousePosition;
                    Location = new Point(mouse.X - _dragOffset.X, mouse.Y - _dragOffset.Y);
                }
                else
                {
                    SetHoverButton(HitTest(e.Location));
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (HasFrame && e.Button == MouseButtons.Left)
            {
                _dragging = false;
                int button = _pressedButton;
                if (button != HTNOWHERE)
                {
                    _pressedButton = HTNOWHERE;
                    InvalidateTitleStrip();
                    if (HitTest(e.Location) == button)
                        ClickButton(button);
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (HasFrame)
                SetHoverButton(HTNOWHERE);
            base.OnMouseLeave(e);
        }

        private void SetHoverButton(int hitTest)
        {
            if (hitTest == HTCLIENT || hitTest == HTCAPTION)
                hitTest = HTNOWHERE;
            if (hitTest == _hoverButton)
                return;
            _hoverButton = hitTest;
            InvalidateTitleStrip();
        }

        /// <summary>
        /// Repaints the title strip only. No background is painted there, so it does not flicker.
        /// </summary>
        private void InvalidateTitleStrip()
        {
            Invalidate(new Rectangle(0, 0, Width, _formStyle.ClientAreaPadding.Top));
        }

        private void ClickButton(int button)
        {
            switch (button)
            {
                case HTCLOSE:
                    Close();
                    break;
                case HTMAXBUTTON:
                    WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
                    break;
                case HTMINBUTTON:
                    WindowState = FormWindowState.Minimized;
                    break;
            }
        }
    }
}
