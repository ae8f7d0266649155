/*
 * Reads 8-byte packets from the serial port, decodes a red and an infrared sample from each, and
 * feeds them to a WaveAnalyzer while a logging dialog can write them out. The port handler runs
 * off the UI thread and only updates the analyzer and the isBeating flag. Two UI timers read that
 * shared state: drawTimer redraws both waves into an off-screen bitmap every 66 ms, and
 * statusTimer refreshes the readouts once a second while connected. Mouse drags on the canvas pan
 * or zoom the wave vertically, and the zoom, the filter choice and the buffer size live in
 * application settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace IWS920Demo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Which canvas drag is in progress: left button pans, right button zooms, and NO_DRAG
        /// ignores mouse moves.
        /// </summary>
        private enum DragState
        {
            DRAG_SCALE,
            DRAG_OFFSET,
            NO_DRAG,
        }

        /// <summary>
        /// Set on mouse down and cleared on mouse up, so a move with no button held changes
        /// nothing.
        /// </summary>
        private DragState drag_state = DragState.NO_DRAG;
        /// <summary>
        /// Replaced on every connect; it stays null until the first connect, and drawTimer_Tick
        /// skips drawing until then.
        /// </summary>
        private WaveAnalyzer analyzer;
        /// <summary>
        /// Last mouse position seen during a drag; each move measures its delta from here and then
        /// updates it.
        /// </summary>
        private Point dragpoint_start;
        /// <summary>
        /// Set by the receive handler when the analyzer reports a beat, and cleared by the next
        /// draw tick. Several beats between two ticks therefore give a single red dot.
        /// </summary>
        bool isBeating;

        // 描画用
        private Bitmap screen;
        private Graphics g_canvas;
        private Font font;
        private Pen grid_pen;
        private Pen r_pen;
        private Pen ir_pen;
        private Pen border_pen;
        private Pen peak_pen;
        private Brush bg_brush;
        private Brush beat_brush;
        private Brush font_brush;

        /// <summary>
        /// Width and height of the form's border, title bar and menus around the canvas, measured
        /// once at load. ResetCanvas keeps them constant when the window is resized.
        /// </summary>
        private int x_margin;
        private int y_margin;

        private const int RECIEVE_BUFFER_SIZE = 1024;
        /// <summary>
        /// One Read call takes at most this many bytes, even if more are waiting in the port.
        /// </summary>
        private byte[] recv_buffer;

        private const int PACKET_LENGTH = 8;
        /// <summary>
        /// Holds the bytes received since the last byte with bit 7 set; the decoder reads positions
        /// 0, 1, 4 and 5 of it.
        /// </summary>
        private byte[] packet_buffer;
        private int packet_buffer_count;

        private const int DRAWPOINT_SIZE = 256;
        /// <summary>
        /// A fixed 256 points per trace, whatever the canvas width, so each trace is sampled down
        /// or up to 256 points.
        /// </summary>
        private Point[] drawpoints;

        /// <summary>
        /// Pixels per unit of sample value. Samples lie in 0 to 2047/2048, so a zoom of 200 spreads
        /// the full range over about 200 pixels.
        /// </summary>
        private double y_zoom;
        /// <summary>
        /// Height in pixels of the zero line above the canvas bottom; ResetCanvas puts it at
        /// mid-height.
        /// </summary>
        private double y_offset;

        private LoggingDialog logging_dlg;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Created up front so the receive handler can always test IsDisposed on it, even if
            // logging was never opened.
            logging_dlg = new LoggingDialog();

            // バッファ確保
            recv_buffer = new byte[RECIEVE_BUFFER_SIZE];
            packet_buffer = new byte[PACKET_LENGTH];
            packet_buffer_count = 0;

            isBeating = false;

            // 描画リソース作成
            screen = new Bitmap(canvas.Width, canvas.Height);
            if (g_canvas != null)
            {
                g_canvas.Dispose();
            }
            g_canvas = Graphics.FromImage(screen);
            grid_pen = new Pen(Color.FromArgb(48, 48, 48), 0.75f);
            border_pen = new Pen(Color.FromArgb(128, 128, 128), 1.0f);
            r_pen = new Pen(Color.FromArgb(196, 64, 64), 1.75f);
            ir_pen = new Pen(Color.FromArgb(96, 64, 196), 1.75f);
            peak_pen = new Pen(Color.FromArgb(32, 192, 64), 1.0f);
            bg_brush = new SolidBrush(Color.FromArgb(32, 32, 32));
            beat_brush = new SolidBrush(Color.Red);
            font = DefaultFont;
            font_brush = new SolidBrush(Color.White);

            // フォーム縁のサイズを計算しておく
            x_margin = this.Width - canvas.Width;
            y_margin = this.Height - canvas.Height;

            // オフセットと拡大率の設定
            y_zoom = (double)Properties.Settings.Default.YZoomRate;
            noiseFilterToolStripMenuItem.Checked = Properties.Settings.Default.LPF;

            // 描画点バッファ確保
            drawpoints = new Point[DRAWPOINT_SIZE];

            ResetCanvas();
        }

        private void ResetCanvas()
        {
            // キャンバスサイズをウィンドウサイズに合わせて調節する。
            canvas.Image = null;
            // For example, a form 800 wide with a 16-pixel margin gives a canvas 784 wide. The
            // bitmap below is then rebuilt at that size.
            canvas.Size = new Size(this.Width - x_margin, this.Height - y_margin);

            if (screen != null)
            {
                screen.Dispose();
            }
            screen = new Bitmap(canvas.Width, canvas.Height);
            if (g_canvas != null)
            {
                g_canvas.Dispose();
            }
            g_canvas = Graphics.FromImage(screen);

            // Any panning done by dragging is lost here, on every resize and after the properties
            // dialog.
            y_offset = (double)canvas.Height / 2;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void canvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                drag_state = DragState.DRAG_OFFSET;
                Cursor = Cursors.HSplit;
            }
            else if (e.Button == MouseButtons.Right)
            {
                drag_state = DragState.DRAG_SCALE;
                Cursor = Cursors.SizeNS;
            }
            dragpoint_start.X = e.X;
            dragpoint_start.Y = e.Y;
        }

        private void canvas_MouseUp(object sender, MouseEventArgs e)
        {
            drag_state = DragState.NO_DRAG;
            Cursor = Cursors.Default;
            Properties.Settings.Default.Save();
        }

        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (drag_state == DragState.DRAG_OFFSET)
            {
                // Y grows downward but the wave is drawn from the bottom, so dragging down 10
                // pixels lowers y_offset by 10 and the waves follow the mouse down.
                y_offset -= e.Y - dragpoint_start.Y;
                dragpoint_start.X = e.X;
                dragpoint_start.Y = e.Y;
            }
            else if(drag_state == DragState.DRAG_SCALE)
            {
                // Each pixel dragged down shrinks the zoom by 1% of its current value, and
                // dragging up enlarges it. However far one move goes, the zoom stays above zero.
                y_zoom = y_zoom * Math.Pow(0.99, e.Y - dragpoint_start.Y);
                dragpoint_start.Y = e.Y;
            }
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConfigDialog dlg = new ConfigDialog();
            // Any result but Cancel rebuilds the canvas. The dialog is disposed by hand because
            // ShowDialog does not dispose it.
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                ResetCanvas();
            }
            dlg.Dispose();
        }

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            double raw_r = 0.0, raw_ir = 0.0;
            // With the Mono polling thread this is called with null event args, so the handler
            // uses only the sender.
            SerialPort sender_port = (SerialPort)sender;

            if (sender_port.IsOpen == false) return;

            // Reads at most the buffer size even when more bytes are waiting.
            int len = sender_port.Read(recv_buffer, 0,
                sender_port.BytesToRead > recv_buffer.Length ? recv_buffer.Length : sender_port.BytesToRead);

            for(int i = 0; i < len; i++)
            {
                packet_buffer[packet_buffer_count] = recv_buffer[i];
                packet_buffer_count++;

                // パケットサイズを超えていたらリセットする
                if (packet_buffer_count == PACKET_LENGTH) packet_buffer_count = 0;

                // ヘッダならば、REDとIRそれぞれのデータを復元する
                if ((recv_buffer[i] & 0x80) != 0)
                {
                    // After this reset the next byte lands at index 0, so a byte with bit 7 set
                    // ends one frame and begins the next.
                    packet_buffer_count = 0;

                    // 上位バイトの bit 3-0 と下位バイトの bit 6-0 から2^11階調のデータを作る。
                    raw_r  = (((packet_buffer[0] & 0x0f) << 7) | (packet_buffer[1] & 0x7f))/(double)(1 << 11);
                    raw_ir = (((packet_buffer[4] & 0x0f) << 7) | (packet_buffer[5] & 0x7f))/(double)(1 << 11);

                    // データ処理
                    bool is_beated = analyzer.AddData(raw_r, raw_ir);

                    // 心拍検出通知
                    if (is_beated) isBeating = true;

                    // ロギング
                    if (logging_dlg.IsDisposed == false)
                    {
                        if(logging_dlg.onLogging)
                        {
                            if(logging_dlg.rawWaveOutput)
                            {
                                // Raw mode writes one line per decoded sample, with red and
                                // infrared followed by two 0.0 columns.
                                logging_dlg.stream_writer.WriteLine("{0:f6}\t{1:f6}\t0.0\t0.0", raw_r, raw_ir);
                                logging_dlg.lineCount++;
                            }
                            else
                            {
                                if(is_beated)
                                {
                                    // Otherwise only beats are logged: sample count, heart rate,
                                    // STD, SNR, R and SpO2, all taken from the analyzer's latest
                                    // results.
                                    logging_dlg.stream_writer.WriteLine("{0:d}\t{1:f0}\t{2:f0}\t{3:f4}\t{4:f2}\t{5:f0}",
                                        analyzer.DataCount, analyzer.LastHeartRate, analyzer.LastSTD, analyzer.LastSNR, analyzer.LastR, analyzer.LastSpO2);
                                    logging_dlg.lineCount++;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                serialPort.Close();
                connectStatusLabel.Text = "IWS920: 未接続";
                connectToolStripMenuItem.Text = "接続(&C)";
                statusTimer.Stop();
            }
            else
            {
                ConnectIWS920Dialog dialog = new ConnectIWS920Dialog();
                if (dialog.ShowDialog() == DialogResult.Cancel) return;

                // 解析オブジェクトの再作成に合わせてUIも更新
                try
                {
                    // The analyzer is built before the port opens, so a failed Open still leaves
                    // this fresh analyzer in place for drawing.
                    analyzer = new WaveAnalyzer((int)Properties.Settings.Default.SampleBufferCount);
                    serialPort.PortName = dialog.portName;
                    serialPort.Open();
                    // Mono never raises DataReceived on Linux, so a thread polls the port instead.
                    if (Type.GetType("Mono.Runtime") != null)
                    {
                        // The loop ends when the port closes; an InvalidOperationException from a
                        // port closed mid-check also just ends the thread.
                        new System.Threading.Thread(() =>
                        {
                            try
                            {
                                while (serialPort.IsOpen)
                                {
                                    if (serialPort.BytesToRead > 0) serialPort_DataReceived(serialPort, null);
                                    else System.Threading.Thread.Sleep(10);
                                }
                            }
                            catch (InvalidOperationException) { }
                        }) { IsBackground = true }.Start();
                    }

                    connectStatusLabel.Text = "IWS920: 接続済み";
                    connectToolStripMenuItem.Text = "切断(&D)";
                    // Started only after a successful open; statusTimer_Tick reads analyzer
                    // without a null check.
                    statusTimer.Start();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        private void drawTimer_Tick(object sender, EventArgs e)
        {
            if (analyzer == null || screen == null)
            {
                return;
            }

            g_canvas.FillRectangle(bg_brush, 0, 0, canvas.Width, canvas.Height);

            if(analyzer != null)
            {
                // 赤色光
                if(redToolStripMenuItem.Checked)
                {
                    // With the LPF setting on, the Data arrays are drawn; with it off, the Noise
                    // arrays.
                    double[] value = Properties.Settings.Default.LPF ? analyzer.DataR : analyzer.NoiseR;
                    for(int i = 0; i < DRAWPOINT_SIZE; i++)
                    {
                        drawpoints[i].X =  canvas.Width * i / DRAWPOINT_SIZE;
                        // Maps point i to sample DataWindowSize*i/256 and to pixel x =
                        // Width*i/256. For example, with a window of 1024 and a width of 512, i =
                        // 10 reads sample 40 at x = 20. The value is flipped so larger values
                        // appear higher on the screen.
                        drawpoints[i].Y = canvas.Height - (int)(value[analyzer.DataWindowSize * i / DRAWPOINT_SIZE] * y_zoom + y_offset);
                    }
                    g_canvas.DrawLines(r_pen, drawpoints);
                }
                // 赤外光
                if(infraRedToolStripMenuItem.Checked)
                {
                    double[] value = Properties.Settings.Default.LPF ? analyzer.DataIR : analyzer.NoiseIR;
                    for(int i = 0; i < DRAWPOINT_SIZE; i++)
                    {
                        drawpoints[i].X = canvas.Width * i / DRAWPOINT_SIZE;
                        drawpoints[i].Y = canvas.Height - (int)(value[analyzer.DataWindowSize * i / DRAWPOINT_SIZE] * y_zoom + y_offset);
                    }
                    g_canvas.DrawLines(ir_pen, drawpoints);
                }
            }

            if (isBeating)
            {
                isBeating = false;
                // The beat dot stays only until the next tick, because each tick starts by filling
                // the background.
                g_canvas.FillEllipse(beat_brush, canvas.Width - 32, 16, 16, 16);
            }

            // Zero-value baseline, drawn after the waves so it lies on top of them, with its "0.0"
            // label just above it.
            g_canvas.DrawLine(border_pen, 0, canvas.Height - (int)(y_offset), canvas.Width, canvas.Height - (int)(y_offset));
            g_canvas.DrawString("0.0", font, font_brush, font.Size, canvas.Height - (font.Height + (int)(y_offset)));

            // 画面に反映
            canvas.Image = screen;
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Skipped when minimized: the canvas would get a size of zero or less there, and a
            // Bitmap cannot be created at that size. Maximizing resets it like any other resize.
            if (this.WindowState != FormWindowState.Minimized)
            {
                ResetCanvas();
            }
        }

        private void statusTimer_Tick(object sender, EventArgs e)
        {
            dataCountStatusLabel.Text = String.Format("受信カウント: {0:d}", analyzer.DataCount);

            heartRateLabel.Text = String.Format("{0:f0}", analyzer.LastHeartRate);
            // Lower STD colors the quality readout better: under 25 is green, under 50 is orange,
            // and anything else is red.
            if(analyzer.LastSTD < 25.0)
            {
                qtyLabel.ForeColor = Color.Green;
            }else if(analyzer.LastSTD < 50.0)
            {
                qtyLabel.ForeColor = Color.DarkOrange;
            }else
            {
                qtyLabel.ForeColor = Color.Red;
            }
            qtyLabel.Text = String.Format("{0:f0}", analyzer.LastSTD);
            ratioLabel.Text = String.Format("{0:f2}", analyzer.LastR);
            spo2Label.Text = String.Format("{0:f0}%", analyzer.LastSpO2);

            // A higher SNR is better: under −10 dB is red, under −5 dB is orange, otherwise green.
            // For example, −7 dB shows orange.
            if (analyzer.LastSNR < -10.0)
            {
                signalLevelStatusLabel.ForeColor = Color.Red;
            }else if(analyzer.LastSNR < -5.0)
            {
                signalLevelStatusLabel.ForeColor = Color.DarkOrange;
            }else
            {
                signalLevelStatusLabel.ForeColor = Color.Green;
            }
            signalLevelStatusLabel.Text = String.Format("SN比: {0:f1}dB", analyzer.LastSNR);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // 最後の検出波形の高さに表示が収まるように拡大率を計算する。
            if (analyzer == null) return;

            if (!Double.IsNaN(analyzer.LastTopEnvelope) && !Double.IsNaN(analyzer.LastBottomEnvelope)
                && analyzer.LastTopEnvelope != analyzer.LastBottomEnvelope)
            {
                // Scales the last envelope height to 40 pixels, e.g. top 0.6 and bottom 0.4 gives
                // a zoom of 200. Equal envelopes (no signal yet) leave the zoom as it is.
                y_zoom = 40 / (analyzer.LastTopEnvelope - analyzer.LastBottomEnvelope);
                // Stored so Form1_Load restores this zoom at the next start.
                Properties.Settings.Default.YZoomRate = (decimal)y_zoom;
                Properties.Settings.Default.Save();
            }
        }

        private void noiseFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // drawTimer_Tick reads this setting every frame, so the change shows on the next tick.
            Properties.Settings.Default.LPF = !Properties.Settings.Default.LPF;
            noiseFilterToolStripMenuItem.Checked = Properties.Settings.Default.LPF;
            Properties.Settings.Default.Save();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            drawTimer.Stop();
            statusTimer.Stop();

            if (serialPort.IsOpen)
            {
                // Reuses the disconnect branch to close the port and reset the status texts.
                connectToolStripMenuItem_Click(sender, e);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutDialog dlg = new AboutDialog();
            dlg.ShowDialog();
        }

        private void redToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Checked state is read by drawTimer_Tick to decide whether this trace is drawn.
            if(redToolStripMenuItem.Checked)
            {
                redToolStripMenuItem.Checked = false;
            }else
            {
                redToolStripMenuItem.Checked = true;
            }
        }

        private void infraRedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(infraRedToolStripMenuItem.Checked)
            {
                infraRedToolStripMenuItem.Checked = false;
            }else
            {
                infraRedToolStripMenuItem.Checked = true;
            }
        }

        private void loggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Logging dialogs shown modelessly are disposed on close, so a new one is made to
            // reopen logging.
            if(logging_dlg.IsDisposed)
            {
                logging_dlg = new LoggingDialog();
            }
            logging_dlg.Show();
        }
    }
}
