namespace drameNex
{
    partial class talreviaSelectItemsFrm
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
            this.rbProducts = new System.Windows.Forms.RadioButton();
            this.rbStructures = new System.Windows.Forms.RadioButton();
            this.clbItems = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.rbProducts.Checked = true;
            this.rbProducts.Location = new System.Drawing.Point(12, 12);
            this.rbProducts.Name = "rbProducts";
            this.rbProducts.Size = new System.Drawing.Size(180, 20);
            this.rbProducts.Text = "Price-list products";
            this.rbProducts.CheckedChanged += new System.EventHandler(this.rbProducts_CheckedChanged);
            this.rbStructures.Location = new System.Drawing.Point(200, 12);
            this.rbStructures.Name = "rbStructures";
            this.rbStructures.Size = new System.Drawing.Size(180, 20);
            this.rbStructures.Text = "Master structures";
            this.clbItems.CheckOnClick = true;
            this.clbItems.Location = new System.Drawing.Point(12, 40);
            this.clbItems.Name = "clbItems";
            this.clbItems.Size = new System.Drawing.Size(368, 274);
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(224, 324);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 324);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 359);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbProducts, this.rbStructures, this.clbItems, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "talreviaSelectItemsFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Talrevia items";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rbProducts;
        private System.Windows.Forms.RadioButton rbStructures;
        private System.Windows.Forms.CheckedListBox clbItems;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
