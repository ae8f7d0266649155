/*
 * Runs a cascade of one, two or four second-order IIR sections over a stream of samples, one
 * sample per call. The constructor picks a coefficient set and a section count from
 * FilterProperty, and filter then dispatches on that count to filter1, filter2 or filter4. Each
 * instance keeps its delay state in fields, so one instance must serve one signal, fed in time
 * order. All state starts at zero, so the first outputs come from a filter at rest.
 */
namespace IWS920Demo
{
    class IIR2
    {
        /// <summary>
        /// フィルタタイプ
        /// </summary>
        public enum FilterProperty {
            LPF4_5HZ_410SPS,
            BRF4_35HZ_65HZ_410SPS,
            HPF2_500mHZ_410SPS,
            HPF1_700mHZ_410SPS,
            LPF_40HZ_410SPS,
            LPF_20HZ_410SPS,
            LPF_10HZ_410SPS
        };

        /// <summary>
        /// Number of cascaded sections, set only by the constructor to 1, 2 or 4, and used by
        /// filter to choose the path. It stays 0 if the constructor gets a value outside its
        /// switch, and then filter returns 0.0 for every input.
        /// </summary>
        int tap;
        /// <summary>
        /// For section K (0 to 3), aK0, aK1 and aK2 multiply that section's current, one-back and
        /// two-back input, and bK1 and bK2 multiply its one-back and two-back output. Sections
        /// beyond tap are never assigned and never read.
        /// </summary>
        double a00;
        double a01;
        double a02;
        double b01;
        double b02;
        double a10;
        double a11;
        double a12;
        double b11;
        double b12;
        double a20;
        double a21;
        double a22;
        double b21;
        double b22;
        double a30;
        double a31;
        double a32;
        double b31;
        double b32;

        /// <summary>
        /// One-sample and two-sample delayed raw input to section 0.
        /// </summary>
        double z_in0;
        double zz_in0;
        /// <summary>
        /// z_outK and zz_outK hold the previous and the one-before-previous output of section K.
        /// Section K+1 takes section K's output as its input, so each pair is also that next
        /// section's input history and is read by two sections.
        /// </summary>
        double z_out0;

        double zz_out0;
        double z_out1;
        double zz_out1;
        double z_out2;
        double zz_out2;
        double z_out3;
        double zz_out3;

        /// <summary>
        /// Writes only the coefficients of the sections in use; the other coefficient fields keep
        /// their default 0.
        /// </summary>
        public IIR2(FilterProperty fp) {
            switch(fp) {
                case FilterProperty.LPF4_5HZ_410SPS:
                    // 4段IIRフィルタ
                    tap = 4;

                    a00 = 1.504834e-3;
                    a01 = 3.009669e-3;
                    a02 = 1.504834e-3;
                    b01 = -1.9863442510;
                    b02 = 9.92363589e-1;

                    a10 = 1.101266e-3;
                    a11 = 2.202533e-3;
                    a12 = 1.101266e-3;
                    b11 = -1.973992126;
                    b12 = 9.78397192e-1;

                    a20 = 5.42007e-4;
                    a21 = 1.084014e-3;
                    a22 = 5.42007e-4;
                    b21 = -1.9656557680;
                    b22 = 9.67823796e-1;

                    a30 = 1.49902e-4;
                    a31 = 2.99804e-4;
                    a32 = 1.49902e-4;
                    b31 = -1.961540521;
                    b32 = 9.621401300e-1;
                    break;
                case FilterProperty.BRF4_35HZ_65HZ_410SPS:
                    // 4段IIRフィルタ
                    tap = 4;

                    a00 = 8.55056674e-1;
                    a01 = -1.264615813;
                    a02 = 8.55056674e-1;
                    b01 = -1.068208998;
                    b02 = 9.06520164e-1;

                    a10 = 1.033041688;
                    a11 = -1.527852941;
                    a12 = 1.033041688;
                    b11 = -1.653954239;
                    b12 = 9.39982079e-1;

                    a20 = 6.632326000e-1;
                    a21 = -9.80910925e-1;
                    a22 = 6.632326000e-01;
                    b21 = -7.90185391e-1;
                    b22 = 5.17190734e-1;

                    a30 = 9.05254050e-1;
                    a31 = -1.338856968;
                    a32 = 9.05254050e-1;
                    b31 = -1.462591842;
                    b32 = 6.867732270e-1;
                    break;
                case FilterProperty.LPF_40HZ_410SPS:
                    // 4段IIRフィルタ
                    tap = 4;

                    a00 = 9.088548100e-2;
                    a01 = 1.817709610e-1;
                    a02 = 9.088548100e-2;
                    b01 = -1.580600145;
                    b02 = 9.44142068e-1;

                    a10 = 6.515154200e-2;
                    a11 = 1.303030850e-1;
                    a12 = 6.515154200e-2;
                    b11 = -1.584607628;
                    b12 = 8.452137980e-1;

                    a20 = 3.20432920e-2;
                    a21 = 6.40865840e-2;
                    a22 = 3.20432920e-2;
                    b21 = -1.64144047400;
                    b22 = 7.696136420e-1;

                    a30 = 8.90632500e-3;
                    a31 = 1.781265000e-2;
                    a32 = 8.90632500e-3;
                    b31 = -1.691941856e0;
                    b32 = 7.275671560e-1;
                    break;
                case FilterProperty.LPF_20HZ_410SPS:
                    // 4段IIRフィルタ
                    tap = 4;

                    a00 = 2.36212610e-2;
                    a01 = 4.72425220e-2;
                    a02 = 2.36212610e-2;
                    b01 = -1.8757687640;
                    b02 = 9.702538080e-1;

                    a10 = 1.70393040e-2;
                    a11 = 3.40786080e-2;
                    a12 = 1.70393040e-2;
                    b11 = -1.848896421;
                    b12 = 9.17053638e-1;

                    a20 = 8.32672000e-3;
                    a21 = 1.665344000e-2;
                    a22 = 8.32672000e-3;
                    b21 = -1.84402505;
                    b22 = 8.77331929e-1;

                    a30 = 2.29718400e-3;
                    a31 = 4.59436800e-3;
                    a32 = 2.29718400e-3;
                    b31 = -1.846833768;
                    b32 = 8.560225030e-1;
                    break;
                case FilterProperty.LPF_10HZ_410SPS:
                    // 4段IIRフィルタ
                    tap = 4;

                    a00 = 5.98703700e-3;
                    a01 = 1.197407400e-2;
                    a02 = 5.98703700e-3;
                    b01 = -1.96088334700;
                    b02 = 9.84831496e-1;

                    a10 = 4.35642100e-3;
                    a11 = 8.71284100e-3;
                    a12 = 4.35642100e-3;
                    b11 = -1.93990872400;
                    b12 = 9.57334406e-1;

                    a20 = 2.13646500e-3;
                    a21 = 4.27293000e-3;
                    a22 = 2.13646500e-3;
                    b21 = -1.928131964;
                    b22 = 9.36677824e-1;

                    a30 = 5.89912000e-4;
                    a31 = 1.17982400e-3;
                    a32 = 5.89912000e-4;
                    b31 = -1.92325482800;
                    b32 = 9.25614475e-1;
                    break;
                case FilterProperty.HPF2_500mHZ_410SPS:
                    // 2段IIRフィルタ
                    tap = 2;

                    // With tap = 2 only sections 0 and 1 are filled, and filter2 reads nothing
                    // else.
                    a00 = 9.98618442e-1;
                    a01 = -1.997236885;
                    a02 = 9.98618442e-1;
                    b01 = -1.997210979;
                    b02 = 9.972627910e-1;

                    a10 = 9.91251434e-1;
                    a11 = -1.98250286800;
                    a12 = 9.91251434e-1;
                    b11 = -1.982434541;
                    b12 = 9.825711940e-1;
                    break;
                case FilterProperty.HPF1_700mHZ_410SPS:
                    // 1段IIRフィルタ
                    tap = 1;

                    // Single section; filter1 reads only the section 0 coefficients, the input
                    // delays and the section 0 output delays.
                    a00 = 9.9530692e-1;
                    a01 = -1.99061384;
                    a02 = 9.9530692e-1;
                    b01 = -1.990584191;
                    b02 = 9.906434900e-1;
                    break;

            }
            
        }

        /// <summary>
        /// IIRフィルタ
        /// </summary>
        /// <param name="value">入力値</param>
        /// <returns>出力値</returns>
        public double filter(double value) {
            // tap is fixed per instance, so every call runs the same path and the delay fields
            // only make sense for that path.
            if(tap == 4) {
                return filter4(value);
            }
            else if(tap == 2) {
                return filter2(value);
            }
            else if(tap == 1) {
                return filter1(value);
            }
            else { return 0.0; }
        }

        /// <summary>
        /// Computes y = a00*x + a01*x1 + a02*x2 - b01*y1 - b02*y2 from delayed inputs x1, x2 and
        /// delayed outputs y1, y2, then shifts the delays. Example for HPF1_700mHZ_410SPS from
        /// rest: input 1.0 gives 0.99530692; a second 1.0 gives about 0.986, because the feedback
        /// adds back about 1.981.
        /// </summary>
        protected double filter1(double value) {
            // 出力値
            double out1 = a00 * value + a01 * z_in0 + a02 * zz_in0
                        - b01 * z_out0 - b02 * zz_out0;

            // The older delay is copied first; swapping the two lines would put the new output in
            // both.
            zz_out0 = z_out0;
            z_out0 = out1;

            zz_in0 = z_in0;
            z_in0 = value;

            return out1;
        }

        /// <summary>
        /// Runs section 0, then section 1 on its output. Both outputs are computed before any delay
        /// moves, because section 1 must read the section 0 outputs from the previous call, not
        /// out1.
        /// </summary>
        protected double filter2(double value) {

            // 出力値
            double out1 = a00 * value + a01 * z_in0 + a02 * zz_in0
                 - b01 * z_out0 - b02 * zz_out0;

            // 2段目の出力値
            double out2 = a10 * out1 + a11 * z_out0 + a12 * zz_out0
                         - b11 * z_out1 - b12 * zz_out1;

            // 1 sample process start
            zz_out1 = z_out1;
            // Inside each pair the older delay copies first. The order between pairs does not
            // matter, since all outputs are already computed.
            z_out1 = out2;

            zz_out0 = z_out0;
            z_out0 = out1;

            zz_in0 = z_in0;
            z_in0 = value;

            return out2;

        }
        /// <summary>
        /// Same scheme as filter2 over four sections: each section K reads its input history from
        /// z_out(K-1) and zz_out(K-1), all four outputs use delay values from the previous call,
        /// and only out4 is returned.
        /// </summary>
        protected double filter4(double value) {
            // 出力値
            double out1 = a00 * value + a01 * z_in0 + a02 * zz_in0
                        - b01 * z_out0 - b02 * zz_out0;

            // 2段目の出力値
            double out2 = a10 * out1 + a11 * z_out0 + a12 * zz_out0
                        - b11 * z_out1 - b12 * zz_out1;

            // 3段目の出力値
            double out3 = a20 * out2 + a21 * z_out1 + a22 * zz_out1
                        - b21 * z_out2 - b22 * zz_out2;

            // 4段目の出力値
            double out4 = a30 * out3 + a31 * z_out2 + a32 * zz_out2
                        - b31 * z_out3 - b32 * zz_out3;

            // 1 sample process start
            zz_out3 = z_out3;
            z_out3 = out4;

            zz_out2 = z_out2;
            z_out2 = out3;

            zz_out1 = z_out1;
            z_out1 = out2;

            zz_out0 = z_out0;
            z_out0 = out1;

            zz_in0 = z_in0;
            z_in0 = value;

            return out4;
        }
    }
}
