/*
 * Implements infinite impulse response filters as a cascade of one, two or four second-order
 * sections, each fed the output of the one before. The constructor loads the coefficients for the
 * chosen preset and sets tap to the number of sections; filter then dispatches to the matching
 * cascade routine. Every section applies y = a0*x + a1*x[n-1] + a2*x[n-2] - b1*y[n-1] - b2*y[n-2].
 * The delayed inputs of a later section are read from the stored outputs of the section before it.
 * All state lives in the instance and starts at zero, so one instance filters one stream.
 */
namespace IWS920Command
{
    /// <summary>
    /// In the first LPF4_5HZ_410SPS section, the numerator taps sum to 0.006019337, against 1 -
    /// 1.986344251 + 0.992363589 = 0.006019338, which gives that section unit gain for a constant
    /// input. For HPF1_700mHZ_410SPS, a00 + a01 + a02 is exactly zero, so a constant input settles
    /// to zero output.
    /// </summary>
    class IIR2
    {
        /// <summary>
        /// Each listed value has a case in the constructor. A value cast from an unlisted integer
        /// leaves tap at zero, and filter then returns 0.0 for every input.
        /// </summary>
        public enum FilterProperty
        {
            LPF4_5HZ_410SPS,
            BRF4_35HZ_65HZ_410SPS,
            HPF2_500mHZ_410SPS,
            HPF1_700mHZ_410SPS,
            LPF_40HZ_410SPS,
            LPF_20HZ_410SPS,
            LPF_10HZ_410SPS,
        }
        /// <summary>
        /// Number of active sections (4, 2 or 1). Coefficient and state fields of sections at or
        /// above this count are never read.
        /// </summary>
        private int tap;

        /// <summary>
        /// aK0..aK2 are the numerator coefficients of section K, applied to its current and two
        /// previous inputs. bK1 and bK2 are its feedback coefficients; the leading denominator term
        /// is fixed at 1, which is why they are subtracted.
        /// </summary>
        private double a00;
        private double a01;
        private double a02;

        private double b01;
        private double b02;

        private double a10;
        private double a11;
        private double a12;

        private double b11;
        private double b12;

        private double a20;
        private double a21;
        private double a22;

        private double b21;
        private double b22;

        private double a30;
        private double a31;
        private double a32;

        private double b31;
        private double b32;

        /// <summary>
        /// z_ fields hold the value from one call ago and zz_ fields the value from two calls ago.
        /// z_in0/zz_in0 are the raw inputs to section 0. z_outK/zz_outK are the outputs of section
        /// K and also serve as the delayed inputs of section K+1.
        /// </summary>
        private double z_in0;
        private double zz_in0;
        private double z_out0;
        private double zz_out0;

        private double z_out1;
        private double zz_out1;

        private double z_out2;
        private double zz_out2;

        private double z_out3;
        private double zz_out3;

        public IIR2(FilterProperty fp)
        {
            switch (fp)
            {
                case FilterProperty.LPF4_5HZ_410SPS:
                    tap = 4;
                    a00 = 0.001504834;
                    a01 = 0.003009669;
                    a02 = 0.001504834;
                    b01 = -1.986344251;
                    b02 = 0.992363589;

                    a10 = 0.001101266;
                    a11 = 0.002202533;
                    a12 = 0.001101266;
                    b11 = -1.973992126;
                    b12 = 0.978397192;
                   
                    a20 = 0.000542007;
                    a21 = 0.001084014;
                    a22 = 0.000542007;
                    b21 = -1.965655768;
                    b22 = 0.967823796;

                    a30 = 0.000149902;
                    a31 = 0.000299804;
                    a32 = 0.000149902;
                    b31 = -1.961540521;
                    b32 = 0.962140130;
                    break;
                case FilterProperty.BRF4_35HZ_65HZ_410SPS:
                    tap = 4;
                    a00 = 0.855056674;
                    a01 = -1.264615813;
                    a02 = 0.855056674;
                    b01 = -1.068208998;
                    b02 = 0.906520164;
                    
                    a10 = 1.033041688;
                    a11 = -1.527852941;
                    a12 = 1.033041688;
                    b11 = -1.653954239;
                    b12 = 0.939982079;
                    
                    a20 = 0.663232600;
                    a21 = -0.980910925;
                    a22 = 0.663232600;
                    b21 = -0.790185391;
                    b22 = 0.517190734;
                    
                    a30 = 0.905254050;
                    a31 = -1.338856968;
                    a32 = 0.905254050;
                    b31 = -1.462591842;
                    b32 = 0.686773227;
                    break;
                case FilterProperty.LPF_40HZ_410SPS:
                    tap = 4;
                    a00 = 0.090885481;
                    a01 = 0.181770961;
                    a02 = 0.090885481;
                    b01 = -1.580600145;
                    b02 = 0.944142068;
                    
                    a10 = 0.065151542;
                    a11 = 0.130303085;
                    a12 = 0.065151542;
                    b11 = -1.584607628;
                    b12 = 0.845213798;
                    
                    a20 = 0.032043292;
                    a21 = 0.064086584;
                    a22 = 0.032043292;
                    b21 = -1.641440474;
                    b22 = 0.769613642;
                    
                    a30 = 0.008906325;
                    a31 = 0.017812650;
                    a32 = 0.008906325;
                    b31 = -1.691941856;
                    b32 = 0.727567156;
                    break;
                case FilterProperty.LPF_20HZ_410SPS:
                    tap = 4;
                    a00 = 0.023621261;
                    a01 = 0.047242522;
                    a02 = 0.023621261;
                    b01 = -1.875768764;
                    b02 = 0.970253808;
                    
                    a10 = 0.017039304;
                    a11 = 0.034078608;
                    a12 = 0.017039304;
                    b11 = -1.848896421;
                    b12 = 0.917053638;
                    
                    a20 = 0.008326720;
                    a21 = 0.016653440;
                    a22 = 0.008326720;
                    b21 = -1.844025050;
                    b22 = 0.877331929;
                    
                    a30 = 0.002297184;
                    a31 = 0.004594368;
                    a32 = 0.002297184;
                    b31 = -1.846833768;
                    b32 = 0.856022503;
                    break;
                case FilterProperty.LPF_10HZ_410SPS:
                    tap = 4;
                    a00 = 0.005987037;
                    a01 = 0.011974074;
                    a02 = 0.005987037;
                    b01 = -1.960883347;
                    b02 = 0.984831496;
                    
                    a10 = 0.004356421;
                    a11 = 0.008712841;
                    a12 = 0.004356421;
                    b11 = -1.939908724;
                    b12 = 0.957334406;
                    
                    a20 = 0.002136465;
                    a21 = 0.004272930;
                    a22 = 0.002136465;
                    b21 = -1.928131964;
                    b22 = 0.936677824;
                    
                    a30 = 0.000589912;
                    a31 = 0.001179824;
                    a32 = 0.000589912;
                    b31 = -1.923254828;
                    b32 = 0.925614475;
                    break;
                case FilterProperty.HPF2_500mHZ_410SPS:
                    tap = 2;
                    a00 = 0.998618442;
                    a01 = -1.997236885;
                    a02 = 0.998618442;
                    b01 = -1.997210979;
                    b02 = 0.997262791;
                    a10 = 0.991251434;
                    a11 = -1.982502868;
                    a12 = 0.991251434;
                    b11 = -1.982434541;
                    b12 = 0.982571194;
                    break;
                case FilterProperty.HPF1_700mHZ_410SPS:
                    tap = 1;
                    a00 = 0.99530692;
                    a01 = -1.99061384;
                    a02 = 0.99530692;
                    b01 = -1.990584191;
                    b02 = 0.990643490;
                    break;
            }

        }


        /// <summary>
        /// Dispatches on the section count set by the constructor and returns 0.0 for any other
        /// count.
        /// </summary>
        public double filter(double value)
        {
            if (tap == 4) { return filter4(value);  }
            if (tap == 2) { return filter2(value);  }
            if (tap == 1) { return filter1(value);  }
            return 0.0;
        }


        /// <summary>
        /// Single section. With zero state and a first input of 1.0, the result is just a00
        /// (0.99530692 for the HPF1 preset), because every history term is zero.
        /// </summary>
        protected double filter1(double value)
        {
            double out0 = a00 * value + a01 * z_in0 + a02 * zz_in0 - b01 * z_out0 - b02 * zz_out0;
            
            // Each pair shifts oldest first: zz must take the old z value before z is overwritten,
            // otherwise both would end up holding the new value.
            zz_out0 = z_out0;
            z_out0 = out0;
            
            zz_in0 = z_in0;
            z_in0 = value;

            return out0;
        }
        protected double filter2(double value)
        {
            double out0 = a00 * value + a01 * z_in0 + a02 * zz_in0 - b01 * z_out0 - b02 * zz_out0;
            // Section 1 uses z_out0 and zz_out0 as its input history, so they must still hold
            // section 0's previous outputs here. This is why every shift waits until all outputs
            // are computed.
            double out1 = a10 * out0 + a11 * z_out0 + a12 * zz_out0 - b11 * z_out1 - b12 * zz_out1;

            zz_out1 = z_out1;
            z_out1 = out1;

            zz_out0 = z_out0;
            z_out0 = out0;

            zz_in0 = z_in0;
            z_in0 = value;

            return out1;
        }

        /// <summary>
        /// Four-section cascade under the same rule: each section reads the previous section's
        /// z_out and zz_out before those are shifted.
        /// </summary>
        protected double filter4(double value)
        {
            double out0 = a00 * value + a01 * z_in0 + a02 * zz_in0 - b01 * z_out0 - b02 * zz_out0;
            double out1 = a10 * out0 + a11 * z_out0 + a12 * zz_out0 - b11 * z_out1 - b12 * zz_out1;
            double out2 = a20 * out1 + a21 * z_out1 + a22 * zz_out1 - b21 * z_out2 - b22 * zz_out2;
            double out3 = a30 * out2 + a31 * z_out2 + a32 * zz_out2 - b31 * z_out3 - b32 * zz_out3;

            // All outputs are already computed, so the order of the shifts across sections does
            // not matter. Only the zz-before-z order within each pair does.
            zz_out3 = z_out3;
            z_out3 = out3;

            zz_out2 = z_out2;
            z_out2 = out2;

            zz_out1 = z_out1;
            z_out1 = out1;

            zz_out0 = z_out0;
            z_out0 = out0;

            zz_in0 = z_in0;
            z_in0 = value;

            // The last section's output is the cascade output; earlier section outputs are kept
            // only as history.
            return out3;
        }
   }
}
