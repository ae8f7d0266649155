/*
 * Provides a dialog where the user picks an output file and one of two format options, then starts
 * and stops logging. Starting opens a StreamWriter and sets the public fields onLogging,
 * rawWaveOutput and lineCount. Stopping closes that writer. A 500 ms timer rebuilds the label and
 * window title from those fields, and closing the window only hides it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;



namespace IWS920Demo {
    /// <summary>
    /// This class only opens, closes and resets stream_writer and lineCount. Nothing here writes
    /// lines or increments the count.
    /// </summary>
    public class LoggingDialog : Form {
        /// <summary>
        /// Becomes true only after a writer was created successfully, and false on the next stop
        /// click. The timer and the start/stop button both branch on it.
        /// </summary>
        public bool onLogging;
        /// <summary>
        /// Set once per start from the radio buttons. It cannot change while recording because
        /// groupBox1 is disabled.
        /// </summary>
        public bool rawWaveOutput;
        public int lineCount;
        /// <summary>
        /// Null until the first successful start. After a stop it holds a closed writer until the
        /// next start replaces it.
        /// </summary>
        public StreamWriter stream_writer;

        private IContainer components;
        private Button startStopButton;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private TextBox outputFileTextBox;
        private Button fileSelectButton;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label linesLabel;
        private Timer updateTimer;
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// The designer checks radioButton1, so a first start with no changes gives rawWaveOutput
        /// false.
        /// </summary>
        public LoggingDialog() {
            this.InitializeComponent();
            onLogging = false;
            lineCount = 0;
        }

        private void LoggingDialog_FormClosing(object sender, FormClosingEventArgs e) {
            // Cancelling the close and hiding keeps this instance, its open writer and its state
            // alive for the next Show.
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Runs every 500 ms from a timer that is enabled from construction.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e) {
            // The tick only reads fields, so a lineCount change shows up on screen within about
            // 500 ms.
            if( onLogging ) {
                linesLabel.Text = string.Format("記録中: {0:d}", lineCount);
                this.Text = string.Format("ログ記録 (記録中: {0:d})", lineCount);
            }
            else {
                linesLabel.Text = "記録停止中";
                this.Text = "ログ記録 (記録停止中)";
            }
        }

        private void startStopButton_Click(object sender, EventArgs e) {
            if(onLogging) {
                onLogging = false;
                startStopButton.Text = "開始";
                groupBox1.Enabled = true;
                groupBox2.Enabled = true;
                // stream_writer is set here, since onLogging only becomes true after the writer
                // was created.
                stream_writer.Close();
            }
            else {

                try {
                    string path = outputFileTextBox.Text;
                    // false overwrites an existing file. Any exception, including one from an
                    // empty path, shows the message and leaves logging off.
                    stream_writer = new StreamWriter(path, false);
                } catch (System.Exception) {
                    MessageBox.Show("出力先ファイルを指定してください");
                    return;
                }

                // radioButton1, checked by default, means rawWaveOutput is false.
                if(radioButton1.Checked) { rawWaveOutput = false; }
                else { rawWaveOutput = true; }

                onLogging = true;
                lineCount = 0;
                startStopButton.Text = "停止";
                // The options stay locked while recording, so the file and format cannot change
                // mid-log.
                groupBox1.Enabled = false;
                groupBox2.Enabled = false;
                
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves the typed path as it was. The path is only opened when
        /// recording starts.
        /// </summary>
        private void fileSelectButton_Click(object sender, EventArgs e) {
            if(saveFileDialog.ShowDialog() == DialogResult.OK) {
                outputFileTextBox.Text = saveFileDialog.FileName;
            }
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            // components holds updateTimer, so disposing it also stops the ticks.
            if(disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggingDialog));
            this.startStopButton = new System.Windows.Forms.Button();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.outputFileTextBox = new System.Windows.Forms.TextBox();
            this.fileSelectButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.linesLabel = new System.Windows.Forms.Label();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // startStopButton
            // 
            resources.ApplyResources(this.startStopButton, "startStopButton");
            this.startStopButton.Name = "startStopButton";
            this.startStopButton.UseVisualStyleBackColor = true;
            this.startStopButton.Click += new System.EventHandler(this.startStopButton_Click);
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // outputFileTextBox
            // 
            resources.ApplyResources(this.outputFileTextBox, "outputFileTextBox");
            this.outputFileTextBox.Name = "outputFileTextBox";
            // 
            // fileSelectButton
            // 
            resources.ApplyResources(this.fileSelectButton, "fileSelectButton");
            this.fileSelectButton.Name = "fileSelectButton";
            this.fileSelectButton.UseVisualStyleBackColor = true;
            this.fileSelectButton.Click += new System.EventHandler(this.fileSelectButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.fileSelectButton);
            this.groupBox2.Controls.Add(this.outputFileTextBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // linesLabel
            // 
            resources.ApplyResources(this.linesLabel, "linesLabel");
            this.linesLabel.Name = "linesLabel";
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // LoggingDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linesLabel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.startStopButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoggingDialog";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoggingDialog_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
