/*
 * Tests the console program end to end by launching its built dll through dotnet with redirected
 * streams. Receive runs in a fixed order. First socat makes a linked pty pair and the program
 * opens one end. SensorSim starts on the other end only once /proc shows that the program holds
 * its pty, so no frame is written before anyone reads. Output is collected for at most 60 seconds,
 * and then every process still running is killed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IWS920Command.Tests
{
    /// <summary>
    /// Runs the built program as a process. Received frames come from the sensor stand-in
    /// (stubs/SensorSim) through a socat pty pair.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The dll path is quoted so that a build directory with spaces stays one argument; the
        /// caller must read, wait for or kill the returned process.
        /// </summary>
        static Process Start(string dll, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, dll) + "\" " + args);
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            return Process.Start(psi);
        }

        /// <summary>
        /// Invariant culture makes columns parse with a dot as decimal separator on any machine
        /// locale.
        /// </summary>
        static double Col(string[] line, int i)
        {
            return double.Parse(line[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Starts the program on one end of a pty pair and, once it holds the port, the stand-in
        /// at 72/min and R 0.6 on the other; returns the program's first lines, split at tabs.
        /// </summary>
        static List<string[]> Receive(string options, int count)
        {
            // A GUID in the link name keeps each call on its own pty pair; b is the end SensorSim
            // writes to.
            string a = Path.Combine(Path.GetTempPath(), "iws920-" + Guid.NewGuid().ToString("N"));
            string b = a + "-sensor";
            Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b);
            Process program = null, sensor = null;
            List<string[]> lines = new List<string[]>();
            try
            {
                while (!File.Exists(a) || !File.Exists(b)) Thread.Sleep(20);
                // socat creates the links asynchronously, which is why the loop above waits for
                // both before the program is given a.
                program = Start("IWS920Command.dll", "/port " + a + " " + options);
                // LinkTarget resolves the link to the real pty device, which is what the program's
                // open descriptors point to.
                string pty = new FileInfo(a).LinkTarget;
                // Polls the program's descriptors under /proc, which exists only on Linux. If the
                // program exits first, the loop stops, too few lines arrive and the count
                // assertion below fails.
                while (!program.HasExited && !Directory.GetFiles("/proc/" + program.Id + "/fd").Any(f => new FileInfo(f).LinkTarget == pty))
                    Thread.Sleep(20);
                sensor = Start("SensorSim.dll", b + " 72 0.6");
                // Reading runs on a task so that Wait can cap it at 60 seconds; a program that
                // prints too little cannot hang the test.
                Task.Run(() =>
                {
                    string line;
                    while (lines.Count < count && (line = program.StandardOutput.ReadLine()) != null) lines.Add(line.Split('\t'));
                }).Wait(TimeSpan.FromSeconds(60));
            }
            finally
            {
                // Kill(true) ends each process with its descendants; a null entry is a process
                // that was never started.
                foreach (Process p in new[] { program, sensor, socat }) if (p != null && !p.HasExited) p.Kill(true);
            }
            Assert.Equal(count, lines.Count);
            return lines;
        }

        [Fact]
        public void UsagePrintsTitleCopyrightAndUsage()
        {
            Process p = Start("IWS920Command.dll", "/?");
            string[] lines = p.StandardOutput.ReadToEnd().Split('\n');
            p.WaitForExit();
            // This exact line holds only while the assembly version is 1.0 build 0; lines[2] is
            // not checked.
            Assert.Equal("IWS920Command version 1.0 build 0", lines[0]);
            Assert.StartsWith("Copyright", lines[1]);
            Assert.StartsWith("Usage: IWS920Command /port (PortName) [/raw] [/spo2 (K value) (C value)]", lines[3]);
            Assert.Equal(0, p.ExitCode);
        }

        [Fact]
        public void PrintsOneLinePerBeatWithHeartRateRAndSpO2()
        {
            List<string[]> lines = Receive("", 12);
            // The first beats are counted against an unfilled history and a filling window.
            for (int i = 8; i < lines.Count; i++)
            {
                // Column 0 advances by the samples per beat, column 1 is the heart rate, 4 is R
                // and 5 is SpO2; column 3 is not checked.
                Assert.Equal(6, lines[i].Length);
                // 409.6 x 60 / 72 = 341.3 samples from one beat to the next
                Assert.InRange(Col(lines[i], 0) - Col(lines[i - 1], 0), 339, 343);
                Assert.InRange(Col(lines[i], 1), 70, 74);
                Assert.InRange(Col(lines[i], 2), 0, 2);
                Assert.InRange(Col(lines[i], 4), 0.57, 0.63);
                Assert.InRange(Col(lines[i], 5), 94, 96);
            }
        }

        [Fact]
        public void RawPrintsEveryFrameAsValueOver2048()
        {
            // 500 frames at 409.6 a second is about 1.2 seconds, longer than one 0.83-second beat
            // at 72/min, so both wave extremes appear.
            List<string[]> lines = Receive("/raw", 500);
            List<double> irs = new List<double>();
            foreach (string[] line in lines)
            {
                // Raw lines carry only red and infrared; the last two columns are always 0.0.
                Assert.Equal(new[] { "0.0", "0.0" }, line.Skip(2));
                double red = Col(line, 0) * 2048, ir = Col(line, 1) * 2048;
                // Multiplying back by 2048 must give a whole number, which shows that each value
                // is an integer count divided by 2048.
                Assert.Equal(Math.Round(red), red, 2);
                Assert.Equal(Math.Round(ir), ir, 2);
                // the stand-in sends 1024 + 40 x wave (infrared) and 1024 + 0.6 x 40 x wave (red)
                Assert.InRange(red - 1024 - 0.6 * (ir - 1024), -1, 1);
                irs.Add(Math.Round(ir));
            }
            // 1024 − 40 = 984 and 1024 + 40 = 1064 are reached near each trough and peak, because
            // a sample falls within rounding distance of the extreme every period.
            Assert.Equal(984, irs.Min());
            Assert.Equal(1064, irs.Max());
        }

        [Fact]
        public void Spo2OptionSetsKAndC()
        {
            foreach (string[] line in Receive("/spo2 50 120", 3))
            {
                // Checks SpO2 = C − K × R with K 50 and C 120; for example, R 0.6 gives 120 − 30 =
                // 90, which must be within one of the printed value.
                Assert.InRange(Col(line, 5) - (120 - 50 * Col(line, 4)), -1, 1);
            }
        }

        /// <summary>
        /// The message is matched as a substring of standard error. An unknown option still exits
        /// 0, while the other mistakes exit 255.
        /// </summary>
        [Theory]
        [InlineData("", 255, "/port must be set. Use /? for usage.")]
        [InlineData("/port", 255, "PortName is not specified.")]
        [InlineData("/port x /spo2 abc 1", 255, "'abc'")]
        [InlineData("/port x /fast", 0, "Unknown option: /fast")]
        [InlineData("/port /nonexistent/tty", 255, "Cannot start to recieve: ")]
        public void MistakesAreReported(string args, int exitCode, string message)
        {
            Process p = Start("IWS920Command.dll", args);
            // Standard error is read to the end before WaitForExit, so a full pipe cannot keep the
            // child from exiting.
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.Contains(message, error);
            Assert.Equal(exitCode, p.ExitCode);
        }
    }
}
