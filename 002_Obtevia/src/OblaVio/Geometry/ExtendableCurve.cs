/*
 * Pairs a curve with three read-only flags that are set once in the constructor; nothing here
 * computes or changes geometry.
 */
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.Geometry
{
    public class ExtendableCurve
    {
        public readonly bool ExtendMin;

        public readonly bool ExtendMax;

        public readonly bool Bounding;
        
        private readonly IwCurve _curve;
        public IwCurve Curve => _curve;

        /// <summary>
        /// True when at least one end may be extended; the Bounding flag plays no part in it.
        /// </summary>
        public bool IsExtendable => ExtendMin || ExtendMax;

        public ExtendableCurve(IwCurve curve, bool extendMin, bool extendMax, bool bounding)
        {
            _curve = curve;
            ExtendMin = extendMin;
            ExtendMax = extendMax;
            Bounding = bounding;
        }
    }
}
