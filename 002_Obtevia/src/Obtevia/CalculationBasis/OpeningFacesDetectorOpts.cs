/*
 * Holds six mutable numeric and boolean settings whose defaults come from the constructor.
 */
namespace Obtevia.CalculationBasis;

public class OpeningFacesDetectorOpts
{
    /// <summary>
    /// Each new instance starts from these defaults; the setters store any value as given, with no
    /// range checks, so zero or negative values pass through unchanged.
    /// </summary>
    public OpeningFacesDetectorOpts()
    {
        ConvexEdgeMaxDeviationFromLeadSurfDegree = 15;
        ConvexEdgeMinLengthRatio = 0.25;
        TreatAllInternalLoopsAsOpenings = true;
        ComplimentaryFacesNormalsMismatch = 15;
        ComplimentaryFacesMaxSpacingRatio = 0.5;
        LeadSurfacesMaxMismatchRatio = 0.25;
    }
    public double ConvexEdgeMaxDeviationFromLeadSurfDegree { get; set; }
    public double ConvexEdgeMinLengthRatio { get; set; }
    public bool TreatAllInternalLoopsAsOpenings { get; set; }
    public double ComplimentaryFacesNormalsMismatch { get; set; }
    public double ComplimentaryFacesMaxSpacingRatio { get; set; }
    public double LeadSurfacesMaxMismatchRatio { get; set; }
}
