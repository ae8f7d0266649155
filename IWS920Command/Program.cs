/*
 * Command-line front end that reads sample packets from a serial port and prints either the
 * decoded raw r and ir values or the per-beat results of a WaveAnalyzer. Main parses options,
 * builds the analyzer, opens the port with a DataReceived handler, then blocks on standard input
 * while a background task ends the process if the port closes. The handler reassembles packets
 * across events using static buffers and a byte counter. It decodes two 11-bit channels per packet
 * and feeds them to the analyzer in arrival order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Globalization;
using System.Threading;

namespace IWS920Command
{
    class Program
    {
        private static WaveAnalyzer analyzer;
        /// <summary>
        /// Set by /raw. In raw mode decoded samples are printed directly and the analyzer never
        /// sees them.
        /// </summary>
        private static bool raw_mode = false;

        // default values

        private static int buffer_size = 4096;
        /// <summary>
        /// Stays null unless /port supplies a value, and Main refuses to continue while it is null.
        /// </summary>
        private static string PortName = null;
        /// <summary>
        /// Fixed rate used to open the port; no option changes it.
        /// </summary>
        private static int BaudRate = 115200;

        /// <summary>
        /// Receives the bytes of one read, at most 4096 per event.
        /// </summary>
        private static byte[] recv_buffer;
        private static SerialPort sp;
        /// <summary>
        /// A packet occupies at most eight bytes; the byte counter wraps at this length.
        /// </summary>
        private const int PACKET_LENGTH = 8;
        private static byte[] packet_buffer;
        /// <summary>
        /// Kept across events, so a packet split over two DataReceived calls is still assembled in
        /// one buffer.
        /// </summary>
        private static int packet_buffer_count = 0;


        private static void Main(string[] args)
        {
            // set invariant culture 
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            // Copies the en-US culture into CurrentCulture. That culture is the one Double.Parse
            // for /spo2 and the numeric output formats use, so a decimal point is expected and
            // printed whatever the system locale.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
 
            //get app version
            Assembly assm = Assembly.GetExecutingAssembly();
            Version ver = assm.GetName().Version;
            AssemblyCopyrightAttribute attrCr = (AssemblyCopyrightAttribute)
                Attribute.GetCustomAttribute(assm, typeof(AssemblyCopyrightAttribute));
            AssemblyTitleAttribute attrTitle = (AssemblyTitleAttribute)
                Attribute.GetCustomAttribute(assm, typeof(AssemblyTitleAttribute));
            string title = String.Format("{0:s} version {1:d}.{2:d} build {3:d}", attrTitle.Title, ver.Major, ver.Minor, ver.Build);
            string copyright = attrCr.Copyright;

            // SET K and C for SpO2 calculation
            // SpO2 = spo2c - spo2k * R, and R = (AC_R / DC_R) / (AC_IR / DC_IR)
            double spo2k = IWS920Command.Properties.Settings.Default.SpO2K; // 25
            // Both values come from application settings unless /spo2 overwrites them.
            double spo2c = IWS920Command.Properties.Settings.Default.SpO2C; // 110

            // parse arguments
            for (int i = 0; i < args.Length; i++)
            {
                // Options are handled left to right, and a repeated option overrides the earlier
                // value. The port check runs after the loop, so options may appear in any order.
                switch (args[i])
                {
                    case "/?":
                        Console.WriteLine(title);
                        Console.WriteLine(copyright);
                        Console.WriteLine("https://vendor.example/");
                        Console.WriteLine("Usage: IWS920Command /port (PortName) [/raw] [/spo2 (K value) (C value)]");
                        return;
                    case "/raw":
                        raw_mode = true;
                        break;
                    case "/port":
                        try
                        {
                            // The length is checked before indexing, so a trailing /port with no
                            // value prints a message and exits with -1 instead of going out of
                            // range.
                            if (args.Length <= i + 1) throw new InvalidDataException("PortName is not specified.");
                            if (String.IsNullOrEmpty(args[i + 1])) throw new InvalidDataException("Invalid port");
                            PortName = args[i + 1];
                            // Skips the consumed value so it is not read as an option.
                            i++;
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine(e.Message);
                            System.Environment.Exit(-1);
                        }
                        break;
                    case "/spo2":
                        // spo2 (K value) (C vavue) like: /spo2 -1.23 123.45
                        try
                        {
                            // Two values must follow /spo2. For args {"/spo2", "25"}, Length is 2
                            // and i + 2 is 2, so this throws.
                            if (args.Length <= i + 2) throw new InvalidDataException("K and/or C not specified.");
                            if (String.IsNullOrEmpty(args[i + 1])) throw new InvalidDataException("K is invalid");
                            if (String.IsNullOrEmpty(args[i + 2])) throw new InvalidDataException("C is invalid");
 
                            // A non-numeric value makes Double.Parse throw. The catch below prints
                            // the message and exits with -1.
                            spo2k = Double.Parse(args[i + 1]);
                            spo2c = Double.Parse(args[i + 2]);
                            i += 2;
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine(e.Message);
                            System.Environment.Exit(-1);
                        }
                        break;
                    // Any unrecognised argument ends Main before a port is opened.
                    default:
                        Console.Error.WriteLine("Unknown option: " + args[i]);
                        return;
                }
            }


            if (PortName == null)
            {
                Console.Error.WriteLine("/port must be set. Use /? for usage.");
                System.Environment.Exit(-1);
            }

            // initialize analyzer
            analyzer = new WaveAnalyzer(IWS920Command.Properties.Settings.Default.SampleBufferCount, spo2k, spo2c);
            // Allocated before the port opens because the handler writes into it.
            packet_buffer = new byte[PACKET_LENGTH];

            //  start to receive
            recv_buffer = new byte[buffer_size];
            try
            {
                sp = new SerialPort(PortName, BaudRate);
                // The handler runs on a thread other than Main's, and it shares the static buffers
                // with nothing else once Main reaches ReadLine.
                sp.DataReceived += new SerialDataReceivedEventHandler(DataReceviedHandler);
                sp.Open();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot start to recieve: " + e.Message);
                System.Environment.Exit(-1);
            }

            // wait port close
            Task.Factory.StartNew( ()=>{
                // Polls once per second. A closed port ends the process with -1 even while Main is
                // blocked in ReadLine.
                while (true)
                {
                    Thread.Sleep(1000);
                    if (!sp.IsOpen)
                    {
                        Console.Error.WriteLine("Port is closed.");
                        System.Environment.Exit(-1);
                    }
                }
            });

            // Main returns when a line is entered on standard input, which ends the program.
            Console.ReadLine();
        }

        // when receive finish, this function is called.
        private static void DataReceviedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            double r;
            double ir;
            
            // read from port and check recevied data has header
            SerialPort sp = (SerialPort)sender;
            // An event can still arrive after the port has closed; in that case nothing is read.
            if (!sp.IsOpen) 
            {
                return;
            }

            // Reads only what is already buffered, at most buffer_size bytes. The rest stays in the
            // port and is read on a later event.
            int received_size = sp.Read(recv_buffer, 0,
                sp.BytesToRead > recv_buffer.Length ? recv_buffer.Length : sp.BytesToRead);
            // Each byte is appended to the packet buffer, whether or not it ends a packet.
            for (int i = 0; i < received_size; i++)
            {
                packet_buffer[packet_buffer_count] = recv_buffer[i];
                packet_buffer_count++;

                // Eight bytes without a marker wrap the counter, so further bytes overwrite the
                // buffer from position 0.
                if (packet_buffer_count == PACKET_LENGTH) { packet_buffer_count = 0; }
                // check 0x80 flag
                if ((recv_buffer[i] & 0x80) == 0)
                {
                    // Bytes with the top bit clear are stored, and the handler waits for more.
                    continue;
                }

                // A byte with the top bit set closes a packet. The counter restarts so the next
                // byte lands in position 0, and the sample is decoded from the bytes already in
                // the buffer.
                packet_buffer_count=0;
                // read raw data
                r = (((packet_buffer[0] & 0x0F) << 7) | (packet_buffer[1] & 0x7F)) / 2048.0;
                // Each channel combines the low 4 bits of one byte (as bits 10..7) with the low 7
                // bits of the next (as bits 6..0). This gives 0..2047, scaled by 1/2048. Example:
                // bytes 0x05 and 0x23 give (5 << 7) | 35 = 675, and 675 / 2048 ≈ 0.3296.
                ir = (((packet_buffer[4] & 0x0F) << 7) | (packet_buffer[5] & 0x7F)) / 2048.0;

                // feed raw data to analyzer
                if (raw_mode)
                {
                    // Prints four tab-separated columns, with the last two fixed at 0.0.
                    Console.WriteLine("{0:f6}\t{1:f6}\t0.0\t0.0",r,ir);
                    continue;
                }
                // AddData returns true only on a sample where its detector fired, so one line is
                // printed per detected beat.
                if (!analyzer.AddData(r, ir)) { continue; }
                
                    // Columns are sample count, heart rate, beat-distance standard deviation, SNR
                    // to four decimals, R to two decimals, and SpO2. Heart rate, standard
                    // deviation and SpO2 are rounded to whole numbers.
                    Console.WriteLine("{0:d}\t{1:f0}\t{2:f0}\t{3:f4}\t{4:f2}\t{5:f0}",
                        analyzer.DataCount,
                        analyzer.LastHeartRate,
                        analyzer.LastSTD,
                        analyzer.LastSNR,
                        analyzer.LastR,
                        analyzer.LastSpO2
                    );
                }

        }
    }
}
