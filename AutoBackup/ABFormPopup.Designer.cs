namespace AutoBackup
{
    partial class ABFormPopup
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ABFormPopup));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ABLabel_Message = new System.Windows.Forms.Label();
            this.ABLabel_OK = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BackgroundImage = global::AutoBackup.Properties.Resources._35_Popup_exclamationmark;
            this.pictureBox1.Location = new System.Drawing.Point(33, 34);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 71);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ABLabel_Message
            // 
            this.ABLabel_Message.AutoSize = true;
            this.ABLabel_Message.BackColor = System.Drawing.Color.White;
            this.ABLabel_Message.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_Message.Location = new System.Drawing.Point(90, 52);
            this.ABLabel_Message.Name = "ABLabel_Message";
            this.ABLabel_Message.Size = new System.Drawing.Size(0, 15);
            this.ABLabel_Message.TabIndex = 1;
            // 
            // ABLabel_OK
            // 
            this.ABLabel_OK.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_nor;
            this.ABLabel_OK.Location = new System.Drawing.Point(113, 120);
            this.ABLabel_OK.Name = "ABLabel_OK";
            this.ABLabel_OK.Size = new System.Drawing.Size(86, 27);
            this.ABLabel_OK.TabIndex = 2;
            this.ABLabel_OK.Text = "  확인";
            this.ABLabel_OK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ABLabel_OK.MouseLeave += new System.EventHandler(this.ABLabel_OK_MouseLeave);
            this.ABLabel_OK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ABLabel_OK_MouseDown);
            this.ABLabel_OK.MouseEnter += new System.EventHandler(this.ABLabel_OK_MouseEnter);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(8, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(289, 96);
            this.label1.TabIndex = 3;
            // 
            // ABFormPopup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(400, 189);
            this.Controls.Add(this.ABLabel_OK);
            this.Controls.Add(this.ABLabel_Message);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ABFormPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label ABLabel_Message;
        private System.Windows.Forms.Label ABLabel_OK;
        private System.Windows.Forms.Label label1;
    }
}
