using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IWS920Demo {
    /// <summary>
    /// Shows the program's title, version and copyright, read from its assembly.
    /// </summary>
    public class AboutDialog : Form {
        private Label titleLabel;
        private Label copyrightLabel;
        private Button okButton;

        public AboutDialog() {
            this.InitializeComponent();

            // GetExecutingAssembly is the assembly holding this class, so the text describes the
            // program itself and not whichever assembly called it.
            Assembly assm = Assembly.GetExecutingAssembly();
            Version ver = assm.GetName().Version;
            AssemblyTitleAttribute attrTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assm, typeof(AssemblyTitleAttribute));
            AssemblyCopyrightAttribute attrCr = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assm, typeof(AssemblyCopyrightAttribute));
            titleLabel.Text = String.Format("{0:s} バージョン {1:d}.{2:d} ビルド {3:d}", attrTitle.Title, ver.Major, ver.Minor, ver.Build);
            copyrightLabel.Text = attrCr.Copyright;
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent() {
            this.titleLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Location = new System.Drawing.Point(12, 16);
            this.titleLabel.Name = "titleLabel";
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.AutoSize = true;
            this.copyrightLabel.Location = new System.Drawing.Point(12, 44);
            this.copyrightLabel.Name = "copyrightLabel";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(250, 76);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 27);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AboutDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(342, 115);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.copyrightLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "バージョン情報";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
