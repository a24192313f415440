using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// Static class used to hold IwExtent1d associated functions.
/// </summary>
public static class IwExtentNd
{
    //--------------------------------------------------------------------
    /// <summary>
    /// Clamps each value of a vector to its corresponding extent.
    /// </summary>
    /// <param name="extents">The extents.</param>
    /// <param name="crVectorToClamp">The vector to clamp.</param>
    /// <param name="cpPeriodicityVector">The cp periodicity vector.</param>
    /// <param name="rClampedVector">The r clamped vector.</param>
    /// <param name="pOutOfBoundsCountVector">The p out of bounds count vector.</param>
    public static void ClampVector(
      this IList<IwExtent1d> extents,
      IList<double> crVectorToClamp,
      IList<bool> cpPeriodicityVector,
      IList<double> rClampedVector,
      IList<int> pOutOfBoundsCountVector )
    {
        // Input ensured to be of the same length
        for (int i = 0; i < extents.Count; i++)
        {
            // The loop runs to extents.Count, so every other non-null list must be at least that
            // long. Periodic entries are skipped, and rClampedVector is left unchanged at those
            // indices.
            double parameter = crVectorToClamp[i];
            IwExtent1d extent = extents[i];

            //if periodic, don't clamp!
            if (cpPeriodicityVector == null || !cpPeriodicityVector[i])
            {
                // either full clamping or count the out of bounds entries
                if (pOutOfBoundsCountVector != null)
                {
                    // In counting mode, values within IW_RESABS of the extent are copied through
                    // unchanged and only values beyond it are clamped.
                    if (!extent.ContainsValue(parameter, Teltazo.SolidsSharp.Constants.IW_RESABS))
                    {
                        double clampedParam = extent.ClampValue(parameter);
                        rClampedVector[i] = clampedParam;

                        // The counter is increased only when clamping actually moved the value by
                        // more than IW_RESABS.
                        if (Math.Abs(clampedParam - parameter) > Teltazo.SolidsSharp.Constants.IW_RESABS)
                            pOutOfBoundsCountVector[i]++;
                    }
                    else
                        rClampedVector[i] = parameter;
                }

                else
                {
                    // Without a count vector, every non-periodic value is clamped.
                    double clampedParam = extent.ClampValue(parameter);
                    rClampedVector[i] = clampedParam;
                }
            }
        }
        return;
    }
}
