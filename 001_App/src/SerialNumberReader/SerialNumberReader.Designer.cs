using Text;

namespace SerialNumberReader
{
    partial class SerialNumberReader
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnCopyiButton;
        private System.Windows.Forms.TextBox txtIButton;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblHint1;
        private System.Windows.Forms.Label lblHint2;
        private System.Windows.Forms.Label lblHint3;
        private System.Windows.Forms.Label lblHint4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialNumberReader));
            this.btnRead = new System.Windows.Forms.Button();
            this.btnCopyiButton = new System.Windows.Forms.Button();
            this.txtIButton = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHint1 = new System.Windows.Forms.Label();
            this.lblHint2 = new System.Windows.Forms.Label();
            this.lblHint3 = new System.Windows.Forms.Label();
            this.lblHint4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnRead
            // 
            this.btnRead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRead.Location = new System.Drawing.Point(42, 276);
            this.btnRead.Name = StringTable.GetFetchButtonName();
            this.btnRead.Size = new System.Drawing.Size(111, 43);
            this.btnRead.TabIndex = 0;
            this.btnRead.Text = StringTable.GetFetchButtonText();
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnCopyiButton
            // 
            this.btnCopyiButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCopyiButton.Location = new System.Drawing.Point(251, 276);
            this.btnCopyiButton.Name = StringTable.GetCopyButtonName();
            this.btnCopyiButton.Size = new System.Drawing.Size(111, 43);
            this.btnCopyiButton.TabIndex = 1;
            this.btnCopyiButton.Text = StringTable.GetCopyButtonText();
            this.btnCopyiButton.UseVisualStyleBackColor = true;
            this.btnCopyiButton.Click += new System.EventHandler(this.btnCopyiButton_Click);
            // 
            // txtIButton
            // 
            this.txtIButton.Font = new System.Drawing.Font(StringTable.GetFontFamily(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIButton.Location = new System.Drawing.Point(42, 183);
            this.txtIButton.Multiline = true;
            this.txtIButton.Name = StringTable.GetTextBoxName();
            this.txtIButton.ReadOnly = true;
            this.txtIButton.Size = new System.Drawing.Size(326, 44);
            this.txtIButton.TabIndex = 2;
            this.txtIButton.TextChanged += new System.EventHandler(this.txtIButton_TextChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(StringTable.GetFontFamily(), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(39, 25);
            this.lblTitle.Name = StringTable.GetTitleLabelName();
            this.lblTitle.Size = new System.Drawing.Size(233, 16);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = StringTable.GetTitleText();
            // 
            // lblHint1
            // 
            this.lblHint1.AutoSize = true;
            this.lblHint1.Location = new System.Drawing.Point(61, 56);
            this.lblHint1.Name = StringTable.GetHintLabel1Name();
            this.lblHint1.Size = new System.Drawing.Size(182, 13);
            this.lblHint1.TabIndex = 4;
            this.lblHint1.Text = StringTable.GetHintLabel1Text();
            // 
            // lblHint2
            // 
            this.lblHint2.AutoSize = true;
            this.lblHint2.Location = new System.Drawing.Point(61, 85);
            this.lblHint2.Name = StringTable.GetHintLabel2Name();
            this.lblHint2.Size = new System.Drawing.Size(230, 13);
            this.lblHint2.TabIndex = 5;
            this.lblHint2.Text = StringTable.GetHintLabel2Text();
            // 
            // lblHint3
            // 
            this.lblHint3.AutoSize = true;
            this.lblHint3.Location = new System.Drawing.Point(61, 113);
            this.lblHint3.Name = StringTable.GetHintLabel3Name();
            this.lblHint3.Size = new System.Drawing.Size(301, 13);
            this.lblHint3.TabIndex = 6;
            this.lblHint3.Text = StringTable.GetHintLabel3Text();
            // 
            // lblHint4
            // 
            this.lblHint4.AutoSize = true;
            this.lblHint4.Location = new System.Drawing.Point(61, 143);
            this.lblHint4.Name = StringTable.GetHintLabel4Name();
            this.lblHint4.Size = new System.Drawing.Size(217, 13);
            this.lblHint4.TabIndex = 7;
            this.lblHint4.Text = StringTable.GetHintLabel4Text();
            // 
            // SerialNumberReader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(408, 358);
            this.Controls.Add(this.lblHint4);
            this.Controls.Add(this.lblHint3);
            this.Controls.Add(this.lblHint2);
            this.Controls.Add(this.lblHint1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtIButton);
            this.Controls.Add(this.btnCopyiButton);
            this.Controls.Add(this.btnRead);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.GetIconResourceName())));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.GetFormText();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.GetFormText();
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
