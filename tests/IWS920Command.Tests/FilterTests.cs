using System;
using Xunit;

namespace IWS920Command.Tests
{
    public class FilterTests
    {
        const double FS = 409.6;

        static double Sine(double hz, int n)
        {
            return Math.Sin(2 * Math.PI * hz * n / FS);
        }

        /// <summary>Largest absolute output over the last second of four seconds of input.</summary>
        static double Settled(Func<double, double> filter, Func<int, double> input)
        {
            double peak = 0;
            for (int n = 0; n < 4 * FS; n++)
            {
                double y = filter(input(n));
                if (n > 3 * FS) peak = Math.Max(peak, Math.Abs(y));
            }
            return peak;
        }

        [Fact]
        public void FirLowPassKeepsTheLevelAndRemovesFastWaves()
        {
            Assert.InRange(Settled(new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS).filter, n => 0.5), 0.49, 0.51);
            Assert.InRange(Settled(new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS).filter, n => Sine(1.2, n)), 0.9, 1.0);
            Assert.InRange(Settled(new FIR(FIR.FilterProperty.LPF_500mHZ_10HZ_410SPS).filter, n => Sine(50, n)), 0, 0.05);
        }

        [Fact]
        public void IirHighPassRemovesTheLevelAndKeepsThePulse()
        {
            Assert.InRange(Settled(new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS).filter, n => 0.5), 0, 0.001);
            Assert.InRange(Settled(new IIR2(IIR2.FilterProperty.HPF1_700mHZ_410SPS).filter, n => 0.5 + Sine(1.2, n)), 0.8, 1.05);
        }

        /// <summary>Feeds seconds of a pulse at 1024/2048 with the given beat periods in turn.</summary>
        static WaveAnalyzer Feed(int[] periods, double noise)
        {
            WaveAnalyzer analyzer = new WaveAnalyzer(1200, 25, 110);
            double phase = 0;
            for (int n = 0; n < 12 * FS; n++)
            {
                // the period changes at each top of the wave
                phase += 2 * Math.PI / periods[(int)((phase + 1.5 * Math.PI) / (2 * Math.PI)) % periods.Length];
                double wave = Math.Sin(phase) + noise * Sine(60, n);
                analyzer.AddData(0.5 + 0.6 * 0.02 * wave, 0.5 + 0.02 * wave);
            }
            return analyzer;
        }

        [Fact]
        public void AnalyzerSpreadAndSnrFollowTheSignal()
        {
            WaveAnalyzer steady = Feed(new[] { 341 }, 0);
            Assert.InRange(steady.LastSTD, 0, 2);
            // beats alternately 40 samples short and long: the filters smooth the change to about 24
            Assert.InRange(Feed(new[] { 301, 381 }, 0).LastSTD, 20, 30);
            // 60 Hz noise three times the pulse only reaches the noise channel: about -10 dB
            Assert.InRange(Feed(new[] { 341 }, 3).LastSNR - steady.LastSNR, -12, -8);
        }
    }
}
