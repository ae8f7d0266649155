/*
 * Copies four user settings into bounded number boxes when the dialog is constructed. It writes
 * them back, followed by Save, only from the OK button's Click handler. Closing with Cancel or
 * Escape never runs that handler, so Properties.Settings.Default keeps its values both in memory
 * and on disk.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IWS920Demo {
    /// <summary>
    /// Edits the analysis and display settings. OK saves them; Cancel leaves them as they were.
    /// </summary>
    public class ConfigDialog : Form {
        private Label label1;
        private NumericUpDown sampleBufferCountNumericUpDown;
        private Label label2;
        private NumericUpDown spo2KNumericUpDown;
        private Label label3;
        private NumericUpDown spo2CNumericUpDown;
        private Label label4;
        private NumericUpDown yZoomRateNumericUpDown;
        private Button okButton;
        private Button cancelButton;

        public ConfigDialog() {
            this.InitializeComponent();
            // Assigning Value outside a box's Minimum or Maximum throws, so a stored setting out
            // of range, such as a sample count of 0 against the minimum of 1, makes this
            // constructor fail.
            sampleBufferCountNumericUpDown.Value = Properties.Settings.Default.SampleBufferCount;
            spo2KNumericUpDown.Value = Properties.Settings.Default.SpO2K;
            spo2CNumericUpDown.Value = Properties.Settings.Default.SpO2C;
            yZoomRateNumericUpDown.Value = Properties.Settings.Default.YZoomRate;
        }

        private void okButton_Click(object sender, EventArgs e) {
            Properties.Settings.Default.SampleBufferCount = sampleBufferCountNumericUpDown.Value;
            Properties.Settings.Default.SpO2K = spo2KNumericUpDown.Value;
            Properties.Settings.Default.SpO2C = spo2CNumericUpDown.Value;
            Properties.Settings.Default.YZoomRate = yZoomRateNumericUpDown.Value;
            // Without Save the new values would last only for this run of the program.
            Properties.Settings.Default.Save();
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// K and C each range from -1000 to 1000 with two decimals, because the sign bit in the
        /// last int of the decimal makes the minimum negative. The zoom ranges from 0 to 1000000,
        /// and the sample count from 1 to 100000.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.sampleBufferCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.spo2KNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.spo2CNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.yZoomRateNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBufferCountNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spo2KNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spo2CNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.yZoomRateNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Text = "解析サンプル数:";
            // 
            // sampleBufferCountNumericUpDown
            // 
            this.sampleBufferCountNumericUpDown.Location = new System.Drawing.Point(130, 12);
            this.sampleBufferCountNumericUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.sampleBufferCountNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.sampleBufferCountNumericUpDown.Name = "sampleBufferCountNumericUpDown";
            this.sampleBufferCountNumericUpDown.Size = new System.Drawing.Size(120, 23);
            this.sampleBufferCountNumericUpDown.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Text = "SpO2 係数 K:";
            // 
            // spo2KNumericUpDown
            // 
            this.spo2KNumericUpDown.DecimalPlaces = 2;
            this.spo2KNumericUpDown.Location = new System.Drawing.Point(130, 44);
            this.spo2KNumericUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.spo2KNumericUpDown.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.spo2KNumericUpDown.Name = "spo2KNumericUpDown";
            this.spo2KNumericUpDown.Size = new System.Drawing.Size(120, 23);
            this.spo2KNumericUpDown.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 80);
            this.label3.Name = "label3";
            this.label3.Text = "SpO2 係数 C:";
            // 
            // spo2CNumericUpDown
            // 
            this.spo2CNumericUpDown.DecimalPlaces = 2;
            this.spo2CNumericUpDown.Location = new System.Drawing.Point(130, 76);
            this.spo2CNumericUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.spo2CNumericUpDown.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.spo2CNumericUpDown.Name = "spo2CNumericUpDown";
            this.spo2CNumericUpDown.Size = new System.Drawing.Size(120, 23);
            this.spo2CNumericUpDown.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 112);
            this.label4.Name = "label4";
            this.label4.Text = "縦軸の拡大率:";
            // 
            // yZoomRateNumericUpDown
            // 
            this.yZoomRateNumericUpDown.DecimalPlaces = 2;
            this.yZoomRateNumericUpDown.Location = new System.Drawing.Point(130, 108);
            this.yZoomRateNumericUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.yZoomRateNumericUpDown.Name = "yZoomRateNumericUpDown";
            this.yZoomRateNumericUpDown.Size = new System.Drawing.Size(120, 23);
            this.yZoomRateNumericUpDown.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(84, 144);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 27);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(170, 144);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 27);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ConfigDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(262, 183);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sampleBufferCountNumericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.spo2KNumericUpDown);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.spo2CNumericUpDown);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.yZoomRateNumericUpDown);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "プロパティ";
            ((System.ComponentModel.ISupportInitialize)(this.sampleBufferCountNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spo2KNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spo2CNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.yZoomRateNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
