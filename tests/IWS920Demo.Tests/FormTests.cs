/*
 * Drives the WinForms windows in-process. Each test creates a form or dialog, shows it, and finds
 * controls by Name anywhere in the control tree. Pump runs the message loop for a set time so that
 * layout and timers take effect, and ReceiveTests also uses Pump, Find and MenuItem. Tests that
 * change Properties.Settings.Default put the old values back in finally. Together with test
 * parallelization being turned off, this keeps one test's settings out of the next.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IWS920Demo.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IWS920Demo.Tests
{
    /// <summary>
    /// These tests compare the UI's Japanese texts exactly, so renaming a menu, status pane or
    /// button breaks them.
    /// </summary>
    public class FormTests
    {
        /// <summary>Runs the window messages for a while.</summary>
        internal static void Pump(int milliseconds)
        {
            // The wait lasts at least the given time and may run over by one 10 ms sleep.
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Single throws when no control or more than one control in the tree has the name, so
            // each name looked up must be unique on its form.
            return (T)parent.Controls.Find(name, true).Single();
        }

        internal static ToolStripItem MenuItem(Form1 form, int menu, int item)
        {
            // menu indexes the top-level items and item indexes that menu's drop-down; reordering
            // the menus changes what the tests click.
            return ((ToolStripMenuItem)Find<MenuStrip>(form, "menuStrip").Items[menu]).DropDownItems[item];
        }

        [Fact]
        public void Form1OpensWithItsTexts()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                // Lets the shown form finish its layout before positions are compared.
                Pump(300);
                MenuStrip menu = Find<MenuStrip>(form, "menuStrip");
                Assert.Equal(new[] { "ファイル(&F)", "グラフ(&G)", "ヘルプ(&H)" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal("接続(&C)", MenuItem(form, 0, 0).Text);
                Assert.Equal("バージョン情報(&A)...", MenuItem(form, 2, 0).Text);
                Assert.Equal(new[] { "IWS920: 未接続", "受信カウント: 0", "SN比: -" },
                    Find<StatusStrip>(form, "statusStrip").Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal("自動調整", Find<Button>(form, "button1").Text);
                Assert.Equal("心拍数:", Find<Label>(form, "label1").Text);
                // the wave sits between the menu and the readings
                Assert.True(Find<PictureBox>(form, "canvas").Top >= menu.Bottom);
                Assert.True(Find<PictureBox>(form, "canvas").Bottom <= Find<Button>(form, "button1").Top);
            }
        }

        [Fact]
        public void AutoScaleBeforeAnySignalKeepsTheZoom()
        {
            decimal zoom = Settings.Default.YZoomRate;
            using (Form1 form = new Form1())
            {
                form.Show();
                // Puts a new analyzer with no samples into the private field, so the button acts
                // on empty data.
                ReceiveTests.AnalyzerField.SetValue(form, new WaveAnalyzer(1200));
                Find<Button>(form, "button1").PerformClick();
                Assert.Equal(zoom, Settings.Default.YZoomRate);
            }
        }

        [Fact]
        public void ConfigDialogSavesOnOkOnly()
        {
            decimal before = Settings.Default.SpO2C;
            try
            {
                using (ConfigDialog dlg = new ConfigDialog())
                {
                    dlg.Show();
                    // 101.5 lies inside C's -1000 to 1000 range and fits two decimal places, so
                    // the box keeps it exactly.
                    Find<NumericUpDown>(dlg, "spo2CNumericUpDown").Value = 101.5m;
                    ((Button)dlg.AcceptButton).PerformClick();
                }
                // Reload rereads storage, which shows that OK saved the value rather than only
                // setting it in memory.
                Settings.Default.Reload();
                Assert.Equal(101.5m, Settings.Default.SpO2C);

                using (ConfigDialog dlg = new ConfigDialog())
                {
                    dlg.Show();
                    Find<NumericUpDown>(dlg, "spo2CNumericUpDown").Value = 90m;
                    ((Button)dlg.CancelButton).PerformClick();
                }
                // Cancel skips okButton_Click, so 90 never reaches the settings.
                Assert.Equal(101.5m, Settings.Default.SpO2C);
            }
            finally
            {
                // Restores the stored value even when an assertion above failed.
                Settings.Default.SpO2C = before;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void ConnectDialogHandsBackTheTypedPort()
        {
            using (ConnectIWS920Dialog dlg = new ConnectIWS920Dialog())
            {
                dlg.Show();
                // The text is set directly rather than picked from the port list, so the test
                // covers a path that is not offered.
                Find<ComboBox>(dlg, "portComboBox").Text = "/tmp/typed-port";
                ((Button)dlg.AcceptButton).PerformClick();
                // A button whose DialogResult is OK sets the form's DialogResult on click, even
                // though the dialog is shown modeless here.
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("/tmp/typed-port", dlg.portName);
            }
        }

        [Fact]
        public void AboutDialogShowsTheVersion()
        {
            using (AboutDialog dlg = new AboutDialog())
            {
                Version ver = typeof(AboutDialog).Assembly.GetName().Version;
                // The expected text is built from the same assembly version, so only the format
                // and the title IWS920Demo are fixed.
                Assert.Equal("IWS920Demo バージョン " + ver.Major + "." + ver.Minor + " ビルド " + ver.Build, Find<Label>(dlg, "titleLabel").Text);
            }
        }

        [Fact]
        public void AnalyzerTakesSpO2KAndCFromTheSettings()
        {
            decimal k = Settings.Default.SpO2K, c = Settings.Default.SpO2C;
            try
            {
                // Changed in memory only, without Save, before the analyzer is created.
                Settings.Default.SpO2K = 50;
                Settings.Default.SpO2C = 120;
                WaveAnalyzer analyzer = new WaveAnalyzer(1200);
                int beats = 0;
                for (int n = 0; n < 4096; n++)
                {
                    // A period of 341 samples is about 72 beats a minute at 409.6 samples a
                    // second, and 4096 samples cover 12 periods.
                    double wave = Math.Sin(2 * Math.PI * n / 341.0);
                    // Red swings 0.012 and infrared 0.02 around 0.5, a ratio of 0.6; each true
                    // return is counted as a beat.
                    if (analyzer.AddData(0.5 + 0.012 * wave, 0.5 + 0.02 * wave)) beats++;
                }
                Assert.True(beats > 6);
                // For example, 120 − 50 × 0.6 = 90; the two values must agree to nine decimal
                // places.
                Assert.Equal(120 - 50 * analyzer.LastR, analyzer.LastSpO2, 9);
            }
            finally
            {
                Settings.Default.SpO2K = k;
                Settings.Default.SpO2C = c;
            }
        }
    }
}
