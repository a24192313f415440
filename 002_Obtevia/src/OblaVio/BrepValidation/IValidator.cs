using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.BrepValidation
{
  /// <summary>
  /// One check of a brep, or of a part of it, that reports the defects it finds.
  /// </summary>
  public interface IValidator
  {
    IEnumerable<Defect> Validate(IwAObject obj);
  }
}
