/*
 * Holds the X and Y parameter values of a grid.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CDT;

namespace Teltazo.SolidsSharp.BrepOperations
{
    internal class FullGrid
    { 
        public double[] XValues { get; private set; }
        public double[] YValues { get; private set; }

        public FullGrid(double[] xValues, double[] yValues)
        {
            // An array that is null or empty is not stored, and that property keeps its default
            // null.
            if (xValues is { Length: > 0 })
                XValues = xValues;
            if (yValues is {Length: > 0})
                YValues = yValues;
        }
    }
}
