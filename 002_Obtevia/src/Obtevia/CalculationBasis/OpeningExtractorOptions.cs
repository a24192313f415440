namespace Obtevia.CalculationBasis
{
  /// <summary>
  /// Being a struct, default(OpeningExtractorOptions) leaves the ratio at 0, and copies carry their
  /// own settable value.
  /// </summary>
  public struct OpeningExtractorOptions
  {
    /// <summary>
    /// The ratio is stored unchecked; zero, negative or NaN values pass through.
    /// </summary>
    public OpeningExtractorOptions(double boundingBoxExpansionRatio)
    {
      this.BoundingBoxExpansionRatio = boundingBoxExpansionRatio;
    }

    /// <summary>
    /// The ratio that is used to expand the opening's bounding box. 
    /// Should be ideally higher than 0.5 to make sure the element is considered open
    /// </summary>
    public double BoundingBoxExpansionRatio { get; set; }
  }
}
