/*
 * Fills an editable combo box with SerialPort.GetPortNames and preselects the first name if there
 * is one. When OK is clicked, it copies the box's text into the public portName field; after
 * Cancel that field stays null.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace IWS920Demo {
    /// <summary>
    /// Asks for the sensor's serial port. The list holds the ports that the system names, and a
    /// path may also be typed. Form1 reads portName after OK.
    /// </summary>
    public class ConnectIWS920Dialog : Form {
        public string portName;

        private Label label1;
        private ComboBox portComboBox;
        private Button okButton;
        private Button cancelButton;

        public ConnectIWS920Dialog() {
            this.InitializeComponent();
            portComboBox.Items.AddRange(SerialPort.GetPortNames());
            if(portComboBox.Items.Count > 0) { portComboBox.SelectedIndex = 0; }
        }

        private void okButton_Click(object sender, EventArgs e) {
            // Text is read instead of SelectedItem, so a typed path that is not in the list comes
            // back as typed, and an empty box gives an empty string.
            portName = portComboBox.Text;
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.portComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Text = "シリアルポート:";
            // 
            // portComboBox
            // 
            this.portComboBox.Location = new System.Drawing.Point(110, 12);
            this.portComboBox.Name = "portComboBox";
            this.portComboBox.Size = new System.Drawing.Size(180, 23);
            this.portComboBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(124, 48);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 27);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(210, 48);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 27);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ConnectIWS920Dialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(302, 87);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.portComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectIWS920Dialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IWS920に接続";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
