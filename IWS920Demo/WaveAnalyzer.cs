/*
 * Turns paired red and infrared samples into pulse waveforms, beat intervals, a ratio-based SpO2
 * estimate and a signal-to-noise figure. AddData is called once per sample pair. It filters each
 * channel, stores the results in ring buffers of the window size, and runs a beat detector on the
 * infrared pulse using decaying top and bottom envelopes. On each beat it recomputes heart rate,
 * interval spread, ratio, SpO2 and SNR and returns true, and the Last properties then show those
 * values until the next beat.
 */
using System;
using IWS920Command;

namespace IWS920Demo
{
    class WaveAnalyzer {
        private IIR2 hpf_r;
        private IIR2 hpf_ir;
        private IIR2 hpf_r_raw;
        private IIR2 hpf_ir_raw;
        private FIR lpf_r;
        private FIR lpf_ir;

        /// <summary>
        /// dataIndex is the next slot to write in the four ring buffers and wraps at
        /// dataWindowSize; dataCount counts every added sample and never wraps.
        /// </summary>
        private int dataWindowSize;
        private double[] dataR;
        private double[] dataIR;
        private double[] noiseIR;
        private double[] noiseR;
        private int dataIndex;
        private int dataCount;

        /// <summary>
        /// is_falling starts true and bottom_envelope starts at 0, so the first beat fires once
        /// pulse_ir drops below 0.
        /// </summary>
        private bool is_falling;
        private double top_envelope;
        private double bottom_envelope;

        private double last_heart_rate;
        private double last_ratio;
        private double last_spo2;
        private double last_std;
        private double last_snr;
        private int beat_distance;

        const int BEAT_HISTORY_SIZE = 6;
        /// <summary>
        /// Ring of the last BEAT_HISTORY_SIZE beat intervals in samples, indexed by beat_index;
        /// beat_data_index holds the buffer slot recorded at each beat.
        /// </summary>
        int[] beatDistances;
        int beat_index;
        int[] beat_data_index;
        double[] beat_data;
        double[] beat_heart_rate;

        // Exports
        public int BeatHistorySize { get { return BEAT_HISTORY_SIZE; } }
        public int DataWindowSize {
            get { return dataWindowSize; }
        }
        public int DataCount {
            get { return dataCount; }
        }
        public double LastSNR {
            get { return last_snr; }
        }
        public double LastR {
            get { return last_ratio; }
        }
        public double LastSTD {
            get { return last_std; }
        }
        public double LastHeartRate {
            get { return last_heart_rate; }
        }
        public double LastSpO2 {
            get { return last_spo2; }
        }
        /// <summary>
        /// Steps back one slot from dataIndex, wrapping 0 to dataWindowSize-1, to read the newest
        /// stored sample.
        /// </summary>
        public double LastDataR {
            get { return dataR[dataIndex==0?dataWindowSize-1:dataIndex-1]; }
        }
        public double LastDataIR {
            get { return dataIR[dataIndex == 0 ? dataWindowSize - 1 : dataIndex - 1]; }
        }
        public double[] DataR { get { return dataR; } }
        public double[] DataIR { get { return dataIR; } }
        public double LastBottomEnvelope {
            get { return bottom_envelope; }
        }
        public double LastTopEnvelope {
            get { return top_envelope; }
        }
        public double[] NoiseR { get { return noiseR; } }
        public double[] NoiseIR { get { return noiseIR; } }
        public int[] BeatHistoryDataIndex { get { return beat_data_index; } }


        public WaveAnalyzer(int data_window_size) {
            // Each pulse channel has its own FIR low-pass followed by an IIR high-pass, because
            // every filter instance keeps its own state.
            lpf_r = new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS);
            hpf_r = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);

            lpf_ir = new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS);
            hpf_ir = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);

            // A separate high-pass per channel works on the raw input without the low-pass, and
            // its output is kept as noise for the SNR.
            hpf_r_raw = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);
            hpf_ir_raw = new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS);

            dataWindowSize = data_window_size;
            dataIndex = 0;

            is_falling = true;
            beat_distance = 0;
            top_envelope = 0.0;
            bottom_envelope = 0.0;

            beatDistances = new int[BEAT_HISTORY_SIZE];
            beat_data_index = new int[BEAT_HISTORY_SIZE];
            beat_data = new double[BEAT_HISTORY_SIZE];
            beat_heart_rate = new double[BEAT_HISTORY_SIZE];
            beat_index = 0;

            last_heart_rate = 0.0;
            last_snr = 0.0;

            dataR = new double[dataWindowSize];
            dataIR = new double[dataWindowSize];
            noiseR = new double[dataWindowSize];
            noiseIR = new double[dataWindowSize];
            dataIndex = 0;
            dataCount = 0;

        }

        public bool AddData(double raw_r, double raw_ir) {
            bool new_data_available = false;

            // lpf_out_r and lpf_out_ir keep the low-passed level including DC, because the ratio
            // below divides by them.
            double lpf_out_r = lpf_r.filter(raw_r);
            double lpf_out_ir = lpf_ir.filter(raw_ir);
            double pulse_r = hpf_r.filter(lpf_out_r);
            double pulse_ir = hpf_ir.filter(lpf_out_ir);

            noiseR[dataIndex] = hpf_r_raw.filter(raw_r);
            noiseIR[dataIndex] = hpf_ir_raw.filter(raw_ir);

            dataR[dataIndex] = pulse_r;
            dataIR[dataIndex] = pulse_ir;
            dataIndex++;
            if (dataIndex == dataWindowSize) { dataIndex = 0; }

            dataCount++;


            // 脈検出
            if (is_falling && bottom_envelope > pulse_ir) {
                // 上昇開始
                is_falling = false;

                // The interval counted since the previous beat goes into the history, and the slot
                // just after the triggering sample is recorded.
                beatDistances[beat_index] = beat_distance;
                beat_data_index[beat_index] = dataIndex;

                // 脈間距離の平均値と標準偏差
                double mean = 0.0;
                last_std = 0.0;
                for (int i = 0; i < BEAT_HISTORY_SIZE; ++i) { mean += beatDistances[i]; }
                mean /= BEAT_HISTORY_SIZE;
                // Reduces to 24576 divided by the mean interval, so a mean of 60 samples gives
                // 409.6. History entries not yet written are still 0 and count in the mean.
                last_heart_rate = 60.0 * 0.1 * 4096 / mean;

                for (int i = 0; i < BEAT_HISTORY_SIZE; ++i) {
                    last_std += (beatDistances[i] - mean) * (beatDistances[i] - mean);
                }
                // Population standard deviation of the six intervals, in samples.
                last_std = Math.Sqrt(last_std / BEAT_HISTORY_SIZE);

                beat_index++;
                if (beat_index == BEAT_HISTORY_SIZE) { beat_index = 0; }

                // 赤AC値の実効値
                double acr_rms = 0.0;
                double irr_rms = 0.0;
                // Sums all dataWindowSize slots whatever dataCount is, so before the buffers fill,
                // the unwritten zeros count too.
                for (int i = 0; i < dataWindowSize; ++i) {
                    acr_rms += dataR[i] * dataR[i];
                    irr_rms += dataIR[i] * dataIR[i];
                }
                acr_rms = Math.Sqrt(acr_rms / dataWindowSize);
                irr_rms = Math.Sqrt(irr_rms / dataWindowSize);
                // ratio = (red RMS / lpf_out_r) / (IR RMS / lpf_out_ir), using the current low-passed
                // samples as the level. lpf_out_r or lpf_out_ir of 0 gives an infinite or NaN result.
                last_ratio = acr_rms / lpf_out_r / (irr_rms / lpf_out_ir);

                // Linear map from the ratio, with user settings as constants; with the defaults
                // 110 and 25, a ratio of 0.6 gives 95.
                last_spo2 = (double)Properties.Settings.Default.SpO2C - ((double)Properties.Settings.Default.SpO2K * last_ratio);

                double noiseir_rms = 0.0;
                for (int i = 0; i < dataWindowSize; ++i) {
                    noiseir_rms += noiseIR[i] * noiseIR[i];
                }
                noiseir_rms = Math.Sqrt(noiseir_rms / dataWindowSize);
                // Pulse RMS over noise RMS in decibels; a ratio of 10 gives 20.
                last_snr = 20 * Math.Log10(irr_rms / noiseir_rms);

                // 新規解析データ準備
                new_data_available = true;

                // 脈間距離カウンタリセット
                beat_distance = 0;

            } else if (!is_falling && top_envelope < pulse_ir) {
                // 下降開始
                is_falling = true;

                // A new beat can only count after pulse_ir has exceeded the top envelope, which
                // gives hysteresis between beats.
                beat_distance++;

            } else {
                // Endvelope減衰
                bottom_envelope *= 0.99;
                // Both envelopes shrink by 1% per sample, then jump out to any sample beyond them;
                // after 100 samples with no new extreme, an envelope holds about 0.366 of its
                // value.
                top_envelope *= 0.99;

                if (top_envelope < pulse_ir) { top_envelope = pulse_ir; }
                if (bottom_envelope > pulse_ir) { bottom_envelope = pulse_ir; }

                // The interval counter grows on every sample except a beat sample, where it resets
                // to 0.
                beat_distance++;
            }

            return new_data_available;

        }

    }
}
