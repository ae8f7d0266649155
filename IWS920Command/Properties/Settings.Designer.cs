namespace IWS920Command.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Only SpO2K, SpO2C and SampleBufferCount are read by the code shown. Port and baud rate
        /// come from the command line and constants in Program.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("819.2")]
        public double SamplingFrequency {
            get {
                return ((double)(this["SamplingFrequency"]));
            }
            set {
                this["SamplingFrequency"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PortName {
            get {
                return ((string)(this["PortName"]));
            }
            set {
                this["PortName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("38400")]
        public int BaudRate {
            get {
                return ((int)(this["BaudRate"]));
            }
            set {
                this["BaudRate"] = value;
            }
        }

        /// <summary>
        /// Becomes WaveAnalyzer's window length. At 409.6 samples/s, 1200 samples is about 2.9 s. A
        /// value of zero would make every window average divide by zero.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1200")]
        public int SampleBufferCount {
            get {
                return ((int)(this["SampleBufferCount"]));
            }
            set {
                this["SampleBufferCount"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("110")]
        public double SpO2C {
            get {
                return ((double)(this["SpO2C"]));
            }
            set {
                this["SpO2C"] = value;
            }
        }

        /// <summary>
        /// Slope in SpO2 = SpO2C - SpO2K * R. With the defaults, R = 0.6 gives 110 - 15 = 95
        /// percent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public double SpO2K {
            get {
                return ((double)(this["SpO2K"]));
            }
            set {
                this["SpO2K"] = value;
            }
        }
    }
}
