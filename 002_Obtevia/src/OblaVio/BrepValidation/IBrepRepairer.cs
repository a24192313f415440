using System.Collections.Generic;

namespace OblaVio.BrepValidation
{
  /// <summary>
  /// Repairs the defects of one brep that it knows how to fix and keeps the others.
  /// </summary>
  public interface IBrepRepairer
  {
    /// <summary>
    /// Defects that were not fixed; null until Repair has run.
    /// </summary>
    List<Defect>? RemainingDefects { get; }

    int FixedCount { get; }

    void Repair(IEnumerable<Defect> input);
  }
}
