namespace OblaVio.BrepValidation
{
  /// <summary>
  /// Severity of a defect, most severe first: validators keep the defects whose severity is
  /// lower than or equal to their maximum, and a Fatal defect (zero) ends the validation.
  /// </summary>
  public enum DefectSeverity
  {
    Fatal = 0,
    Error,
    Warning,
    Information
  }
}
