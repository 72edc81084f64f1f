namespace AutoShoot
{
  partial class MainForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.pbPreview = new System.Windows.Forms.PictureBox();
      this.btnStartStop = new System.Windows.Forms.Button();
      this.udDelay = new System.Windows.Forms.NumericUpDown();
      this.lblDelay = new System.Windows.Forms.Label();
      this.udFrameCount = new System.Windows.Forms.NumericUpDown();
      this.lblFrameCount = new System.Windows.Forms.Label();
      this.cbUnlimited = new System.Windows.Forms.CheckBox();
      this.tmrShoot = new System.Windows.Forms.Timer(this.components);
      this.cbDownload = new System.Windows.Forms.CheckBox();
      this.cbRemove = new System.Windows.Forms.CheckBox();
      this.cbPreview = new System.Windows.Forms.CheckBox();
      this.btnResetCamera = new System.Windows.Forms.Button();
      this.cbPropVal = new System.Windows.Forms.ComboBox();
      this.cbPropName = new System.Windows.Forms.ComboBox();
      this.lblPropVal = new System.Windows.Forms.Label();
      this.lblPropName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udDelay)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udFrameCount)).BeginInit();
      this.SuspendLayout();
      // 
      // pbPreview
      // 
      this.pbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pbPreview.Location = new System.Drawing.Point(8, 12);
      this.pbPreview.Name = "pbPreview";
      this.pbPreview.Size = new System.Drawing.Size(550, 346);
      this.pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbPreview.TabIndex = 3;
      this.pbPreview.TabStop = false;
      // 
      // btnStartStop
      // 
      this.btnStartStop.Location = new System.Drawing.Point(429, 368);
      this.btnStartStop.Name = "btnStartStop";
      this.btnStartStop.Size = new System.Drawing.Size(129, 31);
      this.btnStartStop.TabIndex = 4;
      this.btnStartStop.Text = "Start/Stop";
      this.btnStartStop.UseVisualStyleBackColor = true;
      this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
      // 
      // udDelay
      // 
      this.udDelay.Location = new System.Drawing.Point(55, 373);
      this.udDelay.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.udDelay.Name = "udDelay";
      this.udDelay.Size = new System.Drawing.Size(61, 20);
      this.udDelay.TabIndex = 5;
      this.udDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.udDelay.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
      this.udDelay.ValueChanged += new System.EventHandler(this.udDelay_ValueChanged);
      // 
      // lblDelay
      // 
      this.lblDelay.AutoSize = true;
      this.lblDelay.Location = new System.Drawing.Point(12, 377);
      this.lblDelay.Name = "lblDelay";
      this.lblDelay.Size = new System.Drawing.Size(37, 13);
      this.lblDelay.TabIndex = 6;
      this.lblDelay.Text = "Delay:";
      // 
      // udFrameCount
      // 
      this.udFrameCount.Location = new System.Drawing.Point(236, 373);
      this.udFrameCount.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
      this.udFrameCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.udFrameCount.Name = "udFrameCount";
      this.udFrameCount.Size = new System.Drawing.Size(61, 20);
      this.udFrameCount.TabIndex = 5;
      this.udFrameCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.udFrameCount.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // lblFrameCount
      // 
      this.lblFrameCount.AutoSize = true;
      this.lblFrameCount.Location = new System.Drawing.Point(161, 377);
      this.lblFrameCount.Name = "lblFrameCount";
      this.lblFrameCount.Size = new System.Drawing.Size(69, 13);
      this.lblFrameCount.TabIndex = 6;
      this.lblFrameCount.Text = "Frame count:";
      // 
      // cbUnlimited
      // 
      this.cbUnlimited.AutoSize = true;
      this.cbUnlimited.Location = new System.Drawing.Point(305, 376);
      this.cbUnlimited.Name = "cbUnlimited";
      this.cbUnlimited.Size = new System.Drawing.Size(69, 17);
      this.cbUnlimited.TabIndex = 7;
      this.cbUnlimited.Text = "Unlimited";
      this.cbUnlimited.UseVisualStyleBackColor = true;
      this.cbUnlimited.CheckedChanged += new System.EventHandler(this.cbUnlimited_CheckedChanged);
      // 
      // tmrShoot
      // 
      this.tmrShoot.Tick += new System.EventHandler(this.tmrShoot_Tick);
      // 
      // cbDownload
      // 
      this.cbDownload.AutoSize = true;
      this.cbDownload.Checked = true;
      this.cbDownload.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbDownload.Location = new System.Drawing.Point(15, 409);
      this.cbDownload.Name = "cbDownload";
      this.cbDownload.Size = new System.Drawing.Size(95, 17);
      this.cbDownload.TabIndex = 7;
      this.cbDownload.Text = "Download files";
      this.cbDownload.UseVisualStyleBackColor = true;
      // 
      // cbRemove
      // 
      this.cbRemove.AutoSize = true;
      this.cbRemove.Checked = true;
      this.cbRemove.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbRemove.Location = new System.Drawing.Point(164, 409);
      this.cbRemove.Name = "cbRemove";
      this.cbRemove.Size = new System.Drawing.Size(87, 17);
      this.cbRemove.TabIndex = 7;
      this.cbRemove.Text = "Remove files";
      this.cbRemove.UseVisualStyleBackColor = true;
      // 
      // cbPreview
      // 
      this.cbPreview.AutoSize = true;
      this.cbPreview.Location = new System.Drawing.Point(294, 409);
      this.cbPreview.Name = "cbPreview";
      this.cbPreview.Size = new System.Drawing.Size(93, 17);
      this.cbPreview.TabIndex = 8;
      this.cbPreview.Text = "Show preview";
      this.cbPreview.UseVisualStyleBackColor = true;
      this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
      // 
      // btnResetCamera
      // 
      this.btnResetCamera.Location = new System.Drawing.Point(429, 405);
      this.btnResetCamera.Name = "btnResetCamera";
      this.btnResetCamera.Size = new System.Drawing.Size(129, 24);
      this.btnResetCamera.TabIndex = 9;
      this.btnResetCamera.Text = "Reset camera";
      this.btnResetCamera.UseVisualStyleBackColor = true;
      this.btnResetCamera.Click += new System.EventHandler(this.btnResetCamera_Click);
      // 
      // cbPropVal
      // 
      this.cbPropVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cbPropVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbPropVal.FormattingEnabled = true;
      this.cbPropVal.Location = new System.Drawing.Point(367, 446);
      this.cbPropVal.Name = "cbPropVal";
      this.cbPropVal.Size = new System.Drawing.Size(132, 21);
      this.cbPropVal.TabIndex = 12;
      this.cbPropVal.SelectedIndexChanged += new System.EventHandler(this.cbPropVal_SelectedIndexChanged);
      // 
      // cbPropName
      // 
      this.cbPropName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cbPropName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbPropName.FormattingEnabled = true;
      this.cbPropName.Location = new System.Drawing.Point(138, 446);
      this.cbPropName.Name = "cbPropName";
      this.cbPropName.Size = new System.Drawing.Size(132, 21);
      this.cbPropName.TabIndex = 13;
      this.cbPropName.SelectedIndexChanged += new System.EventHandler(this.cbPropName_SelectedIndexChanged);
      // 
      // lblPropVal
      // 
      this.lblPropVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPropVal.AutoSize = true;
      this.lblPropVal.Location = new System.Drawing.Point(283, 449);
      this.lblPropVal.Name = "lblPropVal";
      this.lblPropVal.Size = new System.Drawing.Size(78, 13);
      this.lblPropVal.TabIndex = 10;
      this.lblPropVal.Text = "Property value:";
      // 
      // lblPropName
      // 
      this.lblPropName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPropName.AutoSize = true;
      this.lblPropName.Location = new System.Drawing.Point(52, 449);
      this.lblPropName.Name = "lblPropName";
      this.lblPropName.Size = new System.Drawing.Size(78, 13);
      this.lblPropName.TabIndex = 11;
      this.lblPropName.Text = "Property name:";
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(564, 476);
      this.Controls.Add(this.cbPropVal);
      this.Controls.Add(this.cbPropName);
      this.Controls.Add(this.lblPropVal);
      this.Controls.Add(this.lblPropName);
      this.Controls.Add(this.btnResetCamera);
      this.Controls.Add(this.cbPreview);
      this.Controls.Add(this.cbRemove);
      this.Controls.Add(this.cbDownload);
      this.Controls.Add(this.cbUnlimited);
      this.Controls.Add(this.lblFrameCount);
      this.Controls.Add(this.udFrameCount);
      this.Controls.Add(this.lblDelay);
      this.Controls.Add(this.udDelay);
      this.Controls.Add(this.btnStartStop);
      this.Controls.Add(this.pbPreview);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "MainForm";
      this.Text = "Auto Shoot";
      ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udDelay)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udFrameCount)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.PictureBox pbPreview;
    private System.Windows.Forms.Button btnStartStop;
    private System.Windows.Forms.NumericUpDown udDelay;
    private System.Windows.Forms.Label lblDelay;
    private System.Windows.Forms.NumericUpDown udFrameCount;
    private System.Windows.Forms.Label lblFrameCount;
    private System.Windows.Forms.CheckBox cbUnlimited;
    private System.Windows.Forms.Timer tmrShoot;
    private System.Windows.Forms.CheckBox cbDownload;
    private System.Windows.Forms.CheckBox cbRemove;
    private System.Windows.Forms.CheckBox cbPreview;
    private System.Windows.Forms.Button btnResetCamera;
    private System.Windows.Forms.ComboBox cbPropVal;
    private System.Windows.Forms.ComboBox cbPropName;
    private System.Windows.Forms.Label lblPropVal;
    private System.Windows.Forms.Label lblPropName;
  }
}
