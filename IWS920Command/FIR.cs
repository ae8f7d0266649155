/*
 * Runs a 90-tap finite impulse response filter one sample at a time over a circular delay line.
 * The constructor picks one of two fixed coefficient tables and allocates a zeroed history of the
 * same length. Each filter call stores the new sample, forms the dot product of the coefficients
 * with the history from newest to oldest, and advances the write position. Each instance keeps its
 * own history, so one instance should serve one signal stream and receive its samples in order.
 */
namespace IWS920Command
{
    /// <summary>
    /// Each output depends on the previous 89 inputs held in the instance. The first 89 outputs
    /// after construction therefore combine real samples with the zero-filled history.
    /// </summary>
    class FIR
    {
        /// <summary>
        /// Selects which coefficient table the constructor loads. Only these two values have a
        /// case; any other value leaves tap at zero and both arrays unallocated.
        /// </summary>
        public enum FilterProperty
        {
            HPF_500mHZ_3HZ_410SPS,
            LPF_500mHZ_10HZ_410SPS,
        }
        /// <summary>
        /// Number of coefficients and also the length of the delay line; filter wraps its indices
        /// against it.
        /// </summary>
        private int tap;
        /// <summary>
        /// Coefficients, with h[0] applied to the newest sample and h[tap-1] to the oldest one
        /// held.
        /// </summary>
        private double[] h;
        /// <summary>
        /// Delay line of past inputs, written circularly.
        /// </summary>
        private double[] z;
        /// <summary>
        /// Slot the next input will overwrite. Between calls it is also the slot of the oldest
        /// sample still held, and it stays within 0..tap-1.
        /// </summary>
        private int z_index;

        /// <summary>
        /// Returns the sum of h[t] times the input t calls ago, including value itself at t = 0.
        /// Example with tap 90 and z_index 0: value goes into z[0] and is weighted by h[0]. The
        /// index then steps to -1 and wraps to 89, so h[1] weights the previous input, and so on
        /// back to z[1], which is weighted by h[89]. Finally z_index becomes 1.
        /// </summary>
        public double filter(double value)
        {
            double sum = 0.0;
            // The sample is written before summing so the current input takes part with weight
            // h[0].
            z[z_index] = value;

            int current_index = z_index;

            for (int t = 0; t < tap; t++)
            {
                sum += z[current_index] * h[t];
                current_index--;
                // Adding tap once is enough because the index drops by only one per step.
                if (current_index < 0) { current_index += tap; }
            }
            // The write position advances only after the sum, so during this call the slot just
            // written counts as newest. The wrap at tap keeps z_index inside the array.
            z_index++;
            if (z_index == tap) {z_index = 0; }
            return sum;
        }

        /// <summary>
        /// Both cases set tap to 90 and allocate fresh arrays of that length. C# zero-fills new
        /// arrays, so the history starts at silence.
        /// </summary>
        public FIR(FilterProperty fp)
        {
            switch (fp)
            {
                // This table is symmetric around h[44] (h[k] equals h[88-k]), with one large
                // positive centre tap among negative ones. h[89] is zero, so only 89 taps
                // contribute.
                case FilterProperty.HPF_500mHZ_3HZ_410SPS:
                    tap = 90;
                    z = new double[tap];
                    h = new double[tap];
                    h[0] = -0.133065859;
                    h[1] = -0.006192784;
                    h[2] = -0.006301668;
                    h[3] = -0.006464974;
                    h[4] = -0.006576473;
                    h[5] = -0.006753425;
                    h[6] = -0.006854458;
                    h[7] = -0.006993003;
                    h[8] = -0.007126155;
                    h[9] = -0.007269469;
                    h[10] = -0.00738198;
                    h[11] = -0.007526817;
                    h[12] = -0.007620289;
                    h[13] = -0.007766629;
                    h[14] = -0.007858069;
                    h[15] = -0.00798273;
                    h[16] = -0.008072574;
                    h[17] = -0.008189918;
                    h[18] = -0.008276836;
                    h[19] = -0.008399703;
                    h[20] = -0.008467692;
                    h[21] = -0.008595108;
                    h[22] = -0.008677622;
                    h[23] = -0.008794051;
                    h[24] = -0.008897149;
                    h[25] = -0.008957583;
                    h[26] = -0.009052574;
                    h[27] = -0.009192144;
                    h[28] = -0.009204138;
                    h[29] = -0.009268947;
                    h[30] = -0.00920598;
                    h[31] = -0.009224328;
                    h[32] = -0.00953527;
                    h[33] = -0.009456198;
                    h[34] = -0.009508156;
                    h[35] = -0.009560805;
                    h[36] = -0.009583588;
                    h[37] = -0.009645549;
                    h[38] = -0.009653013;
                    h[39] = -0.009677947;
                    h[40] = -0.009688639;
                    h[41] = -0.009709478;
                    h[42] = -0.009705531;
                    h[43] = -0.00972556;
                    h[44] = 0.990296982;
                    h[45] = -0.00972556;
                    h[46] = -0.009705531;
                    h[47] = -0.009709478;
                    h[48] = -0.009688639;
                    h[49] = -0.009677947;
                    h[50] = -0.009653013;
                    h[51] = -0.009645549;
                    h[52] = -0.009583588;
                    h[53] = -0.009560805;
                    h[54] = -0.009508156;
                    h[55] = -0.009456198;
                    h[56] = -0.00953527;
                    h[57] = -0.009224328;
                    h[58] = -0.00920598;
                    h[59] = -0.009268947;
                    h[60] = -0.009204138;
                    h[61] = -0.009192144;
                    h[62] = -0.009052574;
                    h[63] = -0.008957583;
                    h[64] = -0.008897149;
                    h[65] = -0.008794051;
                    h[66] = -0.008677622;
                    h[67] = -0.008595108;
                    h[68] = -0.008467692;
                    h[69] = -0.008399703;
                    h[70] = -0.008276836;
                    h[71] = -0.008189918;
                    h[72] = -0.008072574;
                    h[73] = -0.00798273;
                    h[74] = -0.007858069;
                    h[75] = -0.007766629;
                    h[76] = -0.007620289;
                    h[77] = -0.007526817;
                    h[78] = -0.00738198;
                    h[79] = -0.007269469;
                    h[80] = -0.007126155;
                    h[81] = -0.006993003;
                    h[82] = -0.006854458;
                    h[83] = -0.006753425;
                    h[84] = -0.006576473;
                    h[85] = -0.006464974;
                    h[86] = -0.006301668;
                    h[87] = -0.006192784;
                    h[88] = -0.133065859;
                    h[89] = 0.000000000;
                    break;
                // This table is symmetric end to end (h[k] equals h[89-k]) and every tap is
                // positive. Once the history is full, a constant input therefore gives a constant
                // output equal to the input times the sum of the taps.
                case FilterProperty.LPF_500mHZ_10HZ_410SPS:
                    tap = 90;
                    z = new double[tap];
                    h = new double[tap];
                    h[0] = 0.00137584;
                    h[1] = 0.000720044;
                    h[2] = 0.000903039;
                    h[3] = 0.001110911;
                    h[4] = 0.00134535;
                    h[5] = 0.00160715;
                    h[6] = 0.001899059;
                    h[7] = 0.002221181;
                    h[8] = 0.002574178;
                    h[9] = 0.002957108;
                    h[10] = 0.003373838;
                    h[11] = 0.003821338;
                    h[12] = 0.004298562;
                    h[13] = 0.004808913;
                    h[14] = 0.005347389;
                    h[15] = 0.005915867;
                    h[16] = 0.006511058;
                    h[17] = 0.007132761;
                    h[18] = 0.007777692;
                    h[19] = 0.008444072;
                    h[20] = 0.009128794;
                    h[21] = 0.00983002;
                    h[22] = 0.010542862;
                    h[23] = 0.011265749;
                    h[24] = 0.011994115;
                    h[25] = 0.012724466;
                    h[26] = 0.013452992;
                    h[27] = 0.014175443;
                    h[28] = 0.014887919;
                    h[29] = 0.015585928;
                    h[30] = 0.016265392;
                    h[31] = 0.016922284;
                    h[32] = 0.01755241;
                    h[33] = 0.01815159;
                    h[34] = 0.018716621;
                    h[35] = 0.019242994;
                    h[36] = 0.019727932;
                    h[37] = 0.02016761;
                    h[38] = 0.02055935;
                    h[39] = 0.020900223;
                    h[40] = 0.021187965;
                    h[41] = 0.021420462;
                    h[42] = 0.021596373;
                    h[43] = 0.021714108;
                    h[44] = 0.021773308;
                    h[45] = 0.021773308;
                    h[46] = 0.021714108;
                    h[47] = 0.021596373;
                    h[48] = 0.021420462;
                    h[49] = 0.021187965;
                    h[50] = 0.020900223;
                    h[51] = 0.02055935;
                    h[52] = 0.02016761;
                    h[53] = 0.019727932;
                    h[54] = 0.019242994;
                    h[55] = 0.018716621;
                    h[56] = 0.01815159;
                    h[57] = 0.01755241;
                    h[58] = 0.016922284;
                    h[59] = 0.016265392;
                    h[60] = 0.015585928;
                    h[61] = 0.014887919;
                    h[62] = 0.014175443;
                    h[63] = 0.013452992;
                    h[64] = 0.012724466;
                    h[65] = 0.011994115;
                    h[66] = 0.011265749;
                    h[67] = 0.010542862;
                    h[68] = 0.00983002;
                    h[69] = 0.009128794;
                    h[70] = 0.008444072;
                    h[71] = 0.007777692;
                    h[72] = 0.007132761;
                    h[73] = 0.006511058;
                    h[74] = 0.005915867;
                    h[75] = 0.005347389;
                    h[76] = 0.004808913;
                    h[77] = 0.004298562;
                    h[78] = 0.003821338;
                    h[79] = 0.003373838;
                    h[80] = 0.002957108;
                    h[81] = 0.002574178;
                    h[82] = 0.002221181;
                    h[83] = 0.001899059;
                    h[84] = 0.00160715;
                    h[85] = 0.00134535;
                    h[86] = 0.001110911;
                    h[87] = 0.000903039;
                    h[88] = 0.000720044;
                    h[89] = 0.00137584;

                    break;
            }
            // Writing starts at slot 0.
            z_index = 0;
        }
    }
}
