namespace drameNex
{
    partial class ProjInfoFrm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblProjCode = new System.Windows.Forms.Label();
            this.txtProjCode = new System.Windows.Forms.TextBox();
            this.lblProjTitle = new System.Windows.Forms.Label();
            this.txtProjTitle = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblProjCode.Location = new System.Drawing.Point(12, 15);
            this.lblProjCode.Size = new System.Drawing.Size(80, 20);
            this.lblProjCode.Text = "Code";
            this.txtProjCode.Location = new System.Drawing.Point(100, 12);
            this.txtProjCode.MaxLength = 50;
            this.txtProjCode.Name = "txtProjCode";
            this.txtProjCode.Size = new System.Drawing.Size(280, 20);
            this.lblProjTitle.Location = new System.Drawing.Point(12, 41);
            this.lblProjTitle.Size = new System.Drawing.Size(80, 20);
            this.lblProjTitle.Text = "Title";
            this.txtProjTitle.Location = new System.Drawing.Point(100, 38);
            this.txtProjTitle.MaxLength = 255;
            this.txtProjTitle.Name = "txtProjTitle";
            this.txtProjTitle.Size = new System.Drawing.Size(280, 20);
            this.btnOK.Location = new System.Drawing.Point(224, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 107);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblProjCode, this.txtProjCode, this.lblProjTitle, this.txtProjTitle, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProjInfoFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Project data";
            this.Load += new System.EventHandler(this.ProjInfoFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblProjCode;
        private System.Windows.Forms.TextBox txtProjCode;
        private System.Windows.Forms.Label lblProjTitle;
        private System.Windows.Forms.TextBox txtProjTitle;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
