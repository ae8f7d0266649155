/*
 * Turns a stream of paired r and ir samples into per-beat heart rate, beat-distance spread, a
 * ratio R, an SpO2 estimate and a signal-to-noise figure. Each AddData call filters both channels
 * and stores the results in ring buffers of the configured window size. It then runs a detector on
 * the filtered ir signal, driven by decaying envelopes; when the detector fires, it recomputes
 * every Last value and returns true. Samples must arrive in time order through one instance,
 * because the filters and the detector carry state between calls.
 */
using System;
using System.Linq;

namespace IWS920Command
{
    class WaveAnalyzer
    {
        public int BeatHistorySize { get { return BEAT_HISTORY_SIZE; } }
        public int DataWindowSize { get { return dataWindowSize; } }
        public int DataCount { get { return dataCount; } }

        public double LastSNR { get { return last_snr; } }
        public double LastR { get { return last_ratio; } }
        public double LastSTD { get { return last_std; } }
        public double LastHeartRate { get { return last_heart_rate; } }
        public double LastSpO2 { get { return last_spo2; } }

        /// <summary>
        /// dataIndex already points past the newest sample, so the newest is in slot dataIndex - 1,
        /// or in the last slot once dataIndex has wrapped to 0.
        /// </summary>
        public double LastDataR { get { return dataR[dataIndex == 0 ? dataWindowSize - 1 : dataIndex - 1]; } }
        public double LastDataIR { get { return dataIR[dataIndex == 0 ? dataWindowSize - 1 : dataIndex - 1]; } }

        /// <summary>
        /// These return the live ring buffers, ordered by slot rather than by time.
        /// </summary>
        public double[] DataR { get { return dataR; } }
        public double[] DataIR { get { return dataIR; } }

        public double LastBottomEnvelope { get { return bottom_envelope; } }
        public double LastTopEnvelope { get { return top_envelope; } }

        public double[] NoiseR { get { return noiseR; } }
        public double[] NoiseIR { get { return noiseIR; } }
        //get BeatHistoryDataIndex
        public int[] BeatHistoryDataIndex { get { return beat_data_index; } }


        /// <summary>
        /// Each signal and path has its own filter instance, because every filter keeps its own
        /// history and a shared one would mix the streams.
        /// </summary>
        IIR2 hpf_r, hpf_ir;
        /// <summary>
        /// These high-pass the unfiltered input into the noise buffers, skipping the FIR stage.
        /// </summary>
        IIR2 hpf_r_raw, hpf_ir_raw;
        FIR lpf_r, lpf_ir;

        // data for detection
        private int dataWindowSize;
        private double[] dataR;
        private double[] dataIR;
        private double[] noiseIR;
        private double[] noiseR;
        private int dataIndex;
        private int dataCount;
        private bool is_falling;
        private double top_envelope;
        private double bottom_envelope;
        private double last_heart_rate;
        private double last_ratio;
        private double last_spo2;
        private double last_std;
        private double last_snr;
        /// <summary>
        /// Samples counted since the detector last fired.
        /// </summary>
        private int beat_distance;
        // data for calculating heart rate and its variation
        private const int BEAT_HISTORY_SIZE = 6;
        /// <summary>
        /// Ring of the last six beat distances, in samples; it starts all zero.
        /// </summary>
        private int[] beatDistances;
        private int beat_index;
        /// <summary>
        /// Holds dataIndex at each firing, which is the slot after the sample that fired.
        /// </summary>
        private int[] beat_data_index;
        private double[] beat_data;
        private double[] beat_heart_rate;

        // SpO2(%) = spo2c - spo2k * R
        private double spo2k;
        private double spo2c;



        public WaveAnalyzer(int data_window_size, double spo2k, double spo2c)
        {
            this.spo2k = spo2k;
            this.spo2c = spo2c;
           // initialize filter
            lpf_r = new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS);
            hpf_r = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);
            lpf_ir = new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS);
            hpf_ir = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);


            hpf_r_raw = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);
            hpf_ir_raw = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);

            // initialize analyze data
            dataWindowSize = data_window_size;
            dataIndex = 0;
            // Starting as falling with zero envelopes means the first negative filtered ir sample
            // fires the detector.
            is_falling = true;
            beat_distance = 0;
            top_envelope = 0.0;
            bottom_envelope = 0.0;
            // history data
            beatDistances = new int[BEAT_HISTORY_SIZE];
            beat_data_index = new int[BEAT_HISTORY_SIZE];
            beat_data = new double[BEAT_HISTORY_SIZE];
            beat_heart_rate = new double[BEAT_HISTORY_SIZE];
            beat_index = 0;
            last_heart_rate = 0;
            last_snr = 0;

            dataR = new double[dataWindowSize];
            dataIR = new double[dataWindowSize];
            noiseR = new double[dataWindowSize];
            noiseIR = new double[dataWindowSize];

            dataIndex = 0;
            dataCount = 0;
        }
        public bool AddData(double raw_r, double raw_ir)
        {
            bool result = false;

            // get filtered output
             double lpf_out_r = lpf_r.filter(raw_r);
            double lpf_out_ir = lpf_ir.filter(raw_ir);
            double pulse_r = hpf_r.filter(lpf_out_r);
            double pulse_ir = hpf_ir.filter(lpf_out_ir);

            // The noise buffers store the raw input passed only through the high-pass filter, for
            // use in the SNR.
            noiseR[dataIndex] = hpf_r_raw.filter(raw_r);
            noiseIR[dataIndex] = hpf_ir_raw.filter(raw_ir);
            dataR[dataIndex] = pulse_r;
            dataIR[dataIndex] = pulse_ir;
            dataIndex++;
            // Wrapping here keeps dataIndex in 0..dataWindowSize-1 for the next write and for
            // LastDataR.
            if (dataIndex == dataWindowSize) { dataIndex = 0; }
            dataCount++;

            // detection algorithm
            if (is_falling && bottom_envelope > pulse_ir) // top
            {
                // Fires when the filtered ir drops below the decayed bottom envelope while
                // is_falling is set. Clearing the flag blocks further firings until ir exceeds the
                // top envelope.
                is_falling = false;

                // calculate heart rate from beat distance every top timing.
                // HR = (409.6 samples per second x 60 seconds) / average beat distance
           
                beatDistances[beat_index] = beat_distance;
                beat_data_index[beat_index] = dataIndex;
                
                // average
                double ave =0;
 
                for (int i = 0; i < BEAT_HISTORY_SIZE; i++)
                {
                    ave += beatDistances[i];
                }
                // The average spans all six slots, including zeros before six beats have been
                // recorded. A first firing after 300 samples gives ave 50 and a heart rate of
                // 24576 / 50 ≈ 491.5; six distances of 300 give 81.92. An average of zero gives
                // infinity.
                ave /= BEAT_HISTORY_SIZE;

                last_heart_rate = 24576.0 / ave;
               
                // standard deviation
                last_std = 0.0;
                for (int i = 0 ; i < BEAT_HISTORY_SIZE; i++)
                {
                    last_std += (beatDistances[i] - ave) * (beatDistances[i] - ave);
                }
                // Population standard deviation of the six stored distances, in samples.
                last_std = Math.Sqrt(last_std / BEAT_HISTORY_SIZE);

                beat_index++;
                if (beat_index == BEAT_HISTORY_SIZE) { beat_index = 0; }
                  
                // calculate last ratio R
                double ac_r = 0.0;
                double ac_ir =  0.0;
                for (int i = 0; i < dataWindowSize; i++)
                {
                    ac_r += dataR[i] * dataR[i];
                    ac_ir +=  dataIR[i] * dataIR[i];
                }
                // RMS over the whole window, including slots not yet written.
                ac_r = Math.Sqrt(ac_r / dataWindowSize);
                ac_ir = Math.Sqrt(ac_ir / dataWindowSize);

                // DC is taken from this sample's FIR outputs only, while AC is the window RMS.
                // With the default K of 25 and C of 110, an R of 0.5 gives an SpO2 of 97.5.
                last_ratio = (ac_r / lpf_out_r) / (ac_ir / lpf_out_ir); // R(=ratio) = (AC/DC for R) / (AC/DC for IR) where DC = LPF output
                
                // compute last SpO2 (%)
                last_spo2 = spo2c - spo2k  * last_ratio; // SpO2 = spo2c - spo2k  * R   
                
                // calculate SNR
                double noise_ir = 0;
                for (int i = 0; i < dataWindowSize; i++)
                {
                    noise_ir +=noiseIR[i]*noiseIR[i];
                }
                noise_ir = Math.Sqrt(noise_ir / dataWindowSize);
                // Ratio in decibels of the filtered ir RMS to the raw high-passed ir RMS; a 2:1
                // ratio gives about 6.02.
                last_snr = 20*Math.Log10(ac_ir / noise_ir);


                result = true ;
                // The counter restarts, so the firing sample itself counts as distance zero.
                beat_distance = 0;
            }
            else if ( !is_falling && top_envelope < pulse_ir ) // bottom
            {
                // Fires when the filtered ir rises above the top envelope while not falling, and
                // re-arms the firing branch. Neither branch updates the envelopes on its sample.
                is_falling = true;
                beat_distance++;
            }
            else // no top or no bottom
            {
                // calculate envelope 
                bottom_envelope *= 0.99;
                // Both envelopes shrink toward zero by 1% per sample, then widen to include the
                // current value. Example: a top envelope of 1.0 with a sample of 0.5 becomes 0.99.
                top_envelope *= 0.99;
                if (top_envelope < pulse_ir) { top_envelope = pulse_ir; }
                if (bottom_envelope > pulse_ir) { bottom_envelope = pulse_ir; }
                beat_distance++;
            }
            // Returns true only on samples where the detector fired and the Last values were
            // refreshed.
            return result;
        }
    }
}
