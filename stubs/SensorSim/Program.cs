// Stand-in for the pulse oximeter sensor (a device, not rebuilt here). It writes the sensor's
// 8-byte frames to a path, normally one end of a socat pty pair, at 409.6 frames a second in real
// time: a pulse wave at the given heart rate on a steady level, with the red channel's AC/DC equal
// to R times the infrared channel's AC/DC.
// Usage: SensorSim PATH [HEART_RATE_PER_MINUTE (72)] [R (0.6)]
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace SensorSim
{
    class Program
    {
        const double FRAMES_PER_SECOND = 409.6;
        const double DC = 1024.0;       // level of both channels, of 2048
        const double IR_AC = 40.0;      // infrared pulse amplitude

        static void Main(string[] args)
        {
            double heart_rate = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 72.0;
            double ratio = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : 0.6;
            double red_ac = IR_AC * ratio;

            using (FileStream port = new FileStream(args[0], FileMode.Open, FileAccess.Write))
            {
                byte[] frame = new byte[8];
                frame[7] = 0x80;
                long sent = 0;
                Stopwatch clock = Stopwatch.StartNew();
                while (true)
                {
                    long due = (long)(clock.Elapsed.TotalSeconds * FRAMES_PER_SECOND);
                    for (; sent < due; sent++)
                    {
                        double wave = Math.Sin(2 * Math.PI * heart_rate / 60.0 * sent / FRAMES_PER_SECOND);
                        int red = (int)Math.Round(DC + red_ac * wave);
                        int ir = (int)Math.Round(DC + IR_AC * wave);
                        // bits 10-7 then bits 6-0 of each 11-bit value; only byte 7 has bit 7 set
                        frame[0] = (byte)(red >> 7);
                        frame[1] = (byte)(red & 0x7F);
                        frame[4] = (byte)(ir >> 7);
                        frame[5] = (byte)(ir & 0x7F);
                        port.Write(frame, 0, frame.Length);
                    }
                    port.Flush();
                    Thread.Sleep(10);
                }
            }
        }
    }
}
