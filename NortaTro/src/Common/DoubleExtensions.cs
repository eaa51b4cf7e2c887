/*
 * Clamps a double to the range min to max, snapping outside values to the nearer bound.
 */
using System;

namespace NortaTro.Common
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
