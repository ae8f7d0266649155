/*
 * Runs Form1 against live frames. Receive follows a fixed order. socat makes the pty pair, the
 * logging dialog is opened from the first menu and started, and a WinForms timer answers the modal
 * connect dialog with the pty path. SensorSim starts only after the connection is made. Receive
 * then pumps messages for the given time and runs the caller's check. Finally it disconnects,
 * confirms the sample count has stopped growing, stops logging and returns the log split into
 * columns.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IWS920Demo.Properties;
using Xunit;

namespace IWS920Demo.Tests
{
    /// <summary>
    /// Connects Form1 through its menu and dialog to one end of a socat pty pair, whose other end
    /// the sensor stand-in (stubs/SensorSim, 72/min, R 0.6) feeds. Mono opens the pty only with
    /// stubs/ptyctl preloaded.
    /// </summary>
    public class ReceiveTests
    {
        static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Goes five levels up from the test's bin directory, then takes the bin directory's parent
        /// folder name as the configuration and net10.0 as the target folder.
        /// </summary>
        static readonly string SensorSim = Path.GetFullPath(Path.Combine(BinDir, "../../../../../stubs/SensorSim/bin",
            new DirectoryInfo(BinDir).Parent.Name, "net10.0/SensorSim.dll"));

        /// <summary>
        /// Looked up by name, so it must match Form1's private field.
        /// </summary>
        internal static readonly FieldInfo AnalyzerField = typeof(Form1).GetField("analyzer", BindingFlags.NonPublic | BindingFlags.Instance);

        static WaveAnalyzer Analyzer(Form1 form)
        {
            return (WaveAnalyzer)AnalyzerField.GetValue(form);
        }

        static double Number(string text)
        {
            // A trailing percent sign is removed so that percentage labels parse, and invariant
            // culture fixes the decimal point.
            return double.Parse(text.TrimEnd('%'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Starts logging in the given format, connects, receives for the given time, runs check,
        /// disconnects and stops logging; returns the log's lines, split at tabs.
        /// </summary>
        static string[][] Receive(bool raw, int milliseconds, Action<Form1> check)
        {
            // Without the preload the pty cannot be opened, so the test stops here with a plain
            // assertion instead of a later connect error.
            Assert.Contains("libptyctl.so", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
            string a = Path.Combine(Path.GetTempPath(), "iws920-" + Guid.NewGuid().ToString("N"));
            string b = a + "-sensor", log = a + ".txt";
            Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b);
            Process sensor = null;
            try
            {
                while (!File.Exists(a) || !File.Exists(b)) Thread.Sleep(20);
                using (Form1 form = new Form1())
                {
                    form.Show();
                    // PerformClick returns with the logging dialog still open, so it can then be
                    // found among Application.OpenForms.
                    FormTests.MenuItem(form, 0, 1).PerformClick();
                    using (LoggingDialog logging = Application.OpenForms.OfType<LoggingDialog>().Single())
                    {
                        FormTests.Find<TextBox>(logging, "outputFileTextBox").Text = log;
                        // radioButton2 is chosen for the per-frame format and radioButton1 for the
                        // per-beat format.
                        FormTests.Find<RadioButton>(logging, raw ? "radioButton2" : "radioButton1").Checked = true;
                        // Logging starts before connecting, so the log sees every frame from the
                        // first.
                        FormTests.Find<Button>(logging, "startStopButton").PerformClick();

                        // the connect dialog is modal: a timer answers it with the pty's path
                        using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
                        {
                            // Ticks run inside the connect dialog's modal loop, the only code that
                            // can act while PerformClick below blocks.
                            answer.Interval = 100;
                            answer.Tick += delegate
                            {
                                ConnectIWS920Dialog dlg = Application.OpenForms.OfType<ConnectIWS920Dialog>().FirstOrDefault();
                                // The timer can tick before the dialog appears, so it keeps
                                // ticking until it finds the dialog.
                                if (dlg == null) return;
                                // Stopped first, so a later tick cannot answer a second time.
                                answer.Stop();
                                FormTests.Find<ComboBox>(dlg, "portComboBox").Text = a;
                                ((Button)dlg.AcceptButton).PerformClick();
                            };
                            answer.Start();
                            // Blocks in the modal dialog until the timer's click closes it with OK
                            // and the form connects to a.
                            FormTests.MenuItem(form, 0, 0).PerformClick();
                        }
                        // Started only after connecting, so the form is already reading when the
                        // frames arrive.
                        sensor = Process.Start("dotnet", "\"" + SensorSim + "\" " + b + " 72 0.6");
                        FormTests.Pump(milliseconds);
                        check(form);

                        // The same first menu item now disconnects, and the status must read 未接続
                        // at once.
                        FormTests.MenuItem(form, 0, 0).PerformClick();
                        Assert.Equal("IWS920: 未接続", Find(form, 0).Text);
                        FormTests.Pump(500);
                        // DataCount is read twice, half a second apart; equal values show that no
                        // samples are taken after disconnecting, even though SensorSim keeps
                        // writing.
                        int count = Analyzer(form).DataCount;
                        FormTests.Pump(500);
                        Assert.Equal(count, Analyzer(form).DataCount);

                        FormTests.Find<Button>(logging, "startStopButton").PerformClick();
                        // Every line counted by the dialog must be in the file once logging has
                        // stopped.
                        Assert.Equal(logging.lineCount, File.ReadAllLines(log).Length);
                        // In raw mode there is exactly one log line per sample the analyzer
                        // received.
                        if (raw) Assert.Equal(count, logging.lineCount);
                    }
                }
            }
            finally
            {
                // The form ran in this process, so only SensorSim and socat are killed.
                foreach (Process p in new[] { sensor, socat }) if (p != null && !p.HasExited) p.Kill();
            }
            return File.ReadAllLines(log).Select(line => line.Split('\t')).ToArray();
        }

        static ToolStripItem Find(Form1 form, int status)
        {
            // Pane 0 shows the connection and pane 1 the received count.
            return FormTests.Find<StatusStrip>(form, "statusStrip").Items[status];
        }

        [Fact]
        public void ShowsTheReadingsAndLogsOneLinePerBeat()
        {
            string[][] lines = Receive(false, 12000, form =>
            {
                Assert.InRange(Number(FormTests.Find<Label>(form, "heartRateLabel").Text), 70, 74);
                Assert.InRange(Number(FormTests.Find<Label>(form, "ratioLabel").Text), 0.57, 0.63);
                Assert.InRange(Number(FormTests.Find<Label>(form, "spo2Label").Text), 94, 96);
                string counted = Find(form, 1).Text;
                FormTests.Pump(1200);
                Assert.StartsWith("受信カウント: ", counted);
                // Substring(8) skips 受信カウント plus the colon and space, which is 6 + 2 characters;
                // the count must grow during 1.2 more seconds of pumping.
                Assert.True(int.Parse(Find(form, 1).Text.Substring(8)) > int.Parse(counted.Substring(8)));
                // 自動調整 fits the last wave's height into 40 pixels and keeps the zoom
                decimal zoom = Settings.Default.YZoomRate;
                try
                {
                    // Reload shows that the new zoom was saved, and finally writes the earlier
                    // zoom back.
                    FormTests.Find<Button>(form, "button1").PerformClick();
                    Settings.Default.Reload();
                    Assert.InRange(Settings.Default.YZoomRate, 100m, 100000m);
                    Assert.NotEqual(zoom, Settings.Default.YZoomRate);
                }
                finally
                {
                    Settings.Default.YZoomRate = zoom;
                    Settings.Default.Save();
                }
            });
            // 12 seconds at 72/min is about 14 beats, so at least 10 lines leave two lines past
            // the eight skipped at the start.
            Assert.True(lines.Length >= 10);
            for (int i = 8; i < lines.Length; i++)
            {
                Assert.Equal(6, lines[i].Length);
                // 409.6 x 60 / 72 = 341.3 samples from one beat to the next
                Assert.InRange(Number(lines[i][0]) - Number(lines[i - 1][0]), 339, 343);
                Assert.InRange(Number(lines[i][1]), 70, 74);
                Assert.InRange(Number(lines[i][4]), 0.57, 0.63);
                Assert.InRange(Number(lines[i][5]), 94, 96);
            }
        }

        [Fact]
        public void LogsOneLinePerFrameInRawMode()
        {
            string[][] lines = Receive(true, 2000, form => { });
            // Two seconds at 409.6 frames a second would be 819 lines; the bound of 400 leaves
            // room for SensorSim's startup time.
            Assert.True(lines.Length > 400);
            foreach (string[] line in lines)
            {
                Assert.Equal(new[] { "0.0", "0.0" }, line.Skip(2));
                double red = Number(line[0]) * 2048, ir = Number(line[1]) * 2048;
                Assert.Equal(Math.Round(red), red, 2);
                // Red minus 1024 must be 0.6 times infrared minus 1024, within one count, which is
                // the R that SensorSim was started with.
                Assert.InRange(red - 1024 - 0.6 * (ir - 1024), -1, 1);
            }
        }
    }
}
