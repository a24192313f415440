/*
 * Holds the settings for a recessed-face detector as a mutable value type. Three switches choose
 * whether adjacent features are joined and whether recesses and openings are recognized, two enums
 * pick how each kind is classified, and two angles in degrees bound what counts as a chamfer.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia.CalculationBasis;

public struct RecessedFacesDetectorOpts
{
    /// <summary>
    /// The defaults apply only through this constructor. default(RecessedFacesDetectorOpts) or a
    /// bare new() leaves every flag false, both angles 0 and both enums at their first member,
    /// eExpandToLeadSurfaces and ePureRecesses.
    /// </summary>
    public RecessedFacesDetectorOpts(
        bool joinAdjacentFeatures = true,
        bool recognizeRecesses = true,
        bool recognizeOpenings = false,
        ERecessClassificationMode recessClassificationMode = ERecessClassificationMode.eAllRecesses,
        EOpeningClassificationMode openingClassificationMode = EOpeningClassificationMode.eExpandToLeadSurfaces,
        double minimalChamferAngle = 30,
        double maximalChamferAngle = 60)
    {
        JoinAdjacentFeatures = joinAdjacentFeatures;
        RecognizeRecesses = recognizeRecesses;
        RecognizeOpenings = recognizeOpenings;
        RecessClassificationMode = recessClassificationMode;
        OpeningClassificationMode = openingClassificationMode;
        MinimalChamferAngleInDegrees = minimalChamferAngle;
        MaximalChamferAngleInDegrees = maximalChamferAngle;
    }

    public bool JoinAdjacentFeatures { get; set; }

    public bool RecognizeOpenings { get; set; }

    public bool RecognizeRecesses { get; set; }

    public EOpeningClassificationMode OpeningClassificationMode { get; set; }

    public ERecessClassificationMode RecessClassificationMode { get; set; }

    /// <summary>
    /// With the maximum this gives a chamfer range of 30 to 60 degrees when the constructor
    /// defaults are used.
    /// </summary>
    public double MinimalChamferAngleInDegrees { get; set; }

    public double MaximalChamferAngleInDegrees { get; set; }

    public enum EOpeningClassificationMode
    {
        eExpandToLeadSurfaces,  // mark whole sub-breps using openings lead surfaces
        eKeepMinimalPossible,
    }

    public enum ERecessClassificationMode
    {
        ePureRecesses,          // mark only pure recesses - concave and closed
        eAllRecesses,
    }
}
