/*
 * Gives popup forms a skinned border: the constructor builds a FormStyle from bitmap resources and
 * assigns it to the FormStyle property inherited from CustomBorderForm. The style holds one
 * stretched border image plus images for each state of the close, maximize, minimize and restore
 * buttons, along with title colour, font and padding.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using AutoBackup.Properties;

namespace AutoBackup
{
    public class MessageForm : CustomBorderForm
    {
        public MessageForm()
            : base()
        {
            FormStyle = CreateFormStyle();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        /// <summary>
        /// Each button takes its size from its normal-state bitmap and gets one image each for its
        /// normal, disabled, pressed and hover states; all four buttons share a top margin of 8.
        /// </summary>
        private FormStyle CreateFormStyle()
        {
            FormStyle fs = new FormStyle();
            fs.NormalState.Image = Resources.PopupBorder;
            fs.NormalState.SizeMode = ImageSizeMode.Stretched;
            // Uses the same 2, 32, 2, 3 insets as ClientAreaPadding below, so the stretched
            // frame's fixed edges and the area left for controls line up.
            fs.NormalState.StretchMargins = new Padding(2, 32, 2, 3);
            fs.CloseButton.Size = Resources._35_Close_nor.Size;
            fs.CloseButton.Margin = new Padding(1, 8, 10, 0);
            fs.CloseButton.NormalState.Image = Resources._35_Close_nor;
            fs.CloseButton.DisabledState.Image = Resources._35_Close_dis;
            fs.CloseButton.ActiveState.Image = Resources._35_Close_pus;
            fs.CloseButton.HoverState.Image = Resources._35_Close_mou;
            
            fs.MaximizeButton.Size = Resources.Maximize.Size;
            fs.MaximizeButton.Margin = new Padding(1, 8, 1, 0);
            fs.MaximizeButton.NormalState.Image = Resources.Maximize;
            fs.MaximizeButton.DisabledState.Image = Resources.MaximizeDisabled;
            fs.MaximizeButton.ActiveState.Image = Resources.MaximizePressed;
            fs.MaximizeButton.HoverState.Image = Resources.MaximizeHot;

            fs.MinimizeButton.Size = Resources._35_mini_nor.Size;
            fs.MinimizeButton.Margin = new Padding(1, 8, 1, 0);
            fs.MinimizeButton.NormalState.Image = Resources._35_mini_nor;
            fs.MinimizeButton.DisabledState.Image = Resources._35_mini_dis;
            fs.MinimizeButton.ActiveState.Image = Resources._35_mini_pus;
            fs.MinimizeButton.HoverState.Image = Resources._35_mini_mou;

            fs.RestoreButton.Size = Resources.Restore.Size;
            fs.RestoreButton.Margin = new Padding(1, 8, 1, 0);
            fs.RestoreButton.NormalState.Image = Resources.Restore;
            fs.RestoreButton.DisabledState.Image = Resources.RestoreDisabled;
            fs.RestoreButton.ActiveState.Image = Resources.RestorePressed;
            fs.RestoreButton.HoverState.Image = Resources.RestoreHot;

            fs.TitleColor = Color.White;
            fs.TitleFont = new Font("Tahoma", 9.0f, FontStyle.Bold);
            fs.ClientAreaPadding = new Padding(2, 32, 2, 3);
            fs.IconPadding = new Padding(5, 8, 0, 0);

            // Also set to false in each ABFormPopup constructor after this runs.
            NonClientAreaDoubleBuffering = false;

            return fs;
        }
    }
}
