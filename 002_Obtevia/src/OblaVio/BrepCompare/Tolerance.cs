/*
 * Holds a fixed set of comparison tolerances (linear, normalized and angular), chosen once through
 * the constructor, or left at the class defaults by the parameterless constructor.
 */
using System;

namespace OblaVio.BrepCompare
{
    public class Tolerance
    {
        public const double DefaultLinear = 1e-6;
        public const double DefaultNormalized = 1e-10;
        public const double DefaultAngularDegrees = 1e-3;

        public double Linear { get; } = DefaultLinear;
        public double Normalized { get; } = DefaultNormalized;
        public double AngularDegrees { get; } = DefaultAngularDegrees;
        /// <summary>
        /// Derived from the degree value on each read, so it always matches it; the default 1e-3
        /// degrees gives about 1.745e-5 radians.
        /// </summary>
        public double AngularRadians { get => AngularDegrees / 180 * Math.PI; }

        public Tolerance()
        {
            
        }

        public Tolerance(double linear, double normalized, double angularDegrees)
        {
            Linear = linear;
            Normalized = normalized;
            AngularDegrees = angularDegrees;
        }

        public override string ToString()
        {
            return $"(L={Linear},N={Normalized},AD={AngularDegrees},AR={AngularRadians})";
        }
    }
}
