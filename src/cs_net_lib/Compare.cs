using System;

namespace cs_net_lib
{
    /// <summary>
    /// Compares lengths in model units (millimetres).
    /// </summary>
    public static class Compare
    {
        private const double Tolerance = 0.001;

        //check if a and b are equal within the tolerance.
        public static bool EQ(double a, double b)
        {
            return Math.Abs(a - b) < Tolerance;
        }
    }
}
