using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Polygon;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;

namespace OblaVio.BrepValidation
{
  public static class BrepValidationExtension
  {
    /// <summary>
    /// Validates Brep and returns list of defects.
    /// </summary>
    /// <param name="brep"></param>
    /// <param name="options"></param>
    public static IEnumerable<Defect> Validate(this Brep brep, ValidatorOptions options)
    {
      // This dispatch is the same as in BrepRepairerFactory, so both must handle the same wrapped
      // kinds.
      switch (brep.Get())
      {
        case IwBrep b:
          return b.Validate(options);
        case IwPolyBrep pb:
          return pb.Validate(options);
        default:
          break;
      }

      // Unsupported kinds report no defects, which is the same result as a valid brep.
      return Enumerable.Empty<Defect>();
    }

    public static IEnumerable<Defect> Validate(this IwPolyBrep brep, ValidatorOptions options)
    {
      // Information is passed as a severity to the validator; its effect on reported defects is
      // decided inside PolyBrepValidator.
      var val = new PolyBrepValidator(options, DefectSeverity.Information);
      // The iterator runs lazily, so validation starts on the first enumeration and runs again on
      // every later one.
      foreach (var defect in val.Validate(brep))
      {
        yield return defect;
      }
    }

    public static IEnumerable<Defect> Validate(this IwBrep brep, ValidatorOptions options)
    {
      var val = new BrepValidator(options, DefectSeverity.Information);
      foreach (var defect in val.Validate(brep))
      {
        yield return defect;
      }
    }

    /// <summary>
    /// Validate with the lowest level.
    /// </summary>
    /// <param name="brep">Brep.</param>
    /// <returns></returns>
    public static IEnumerable<Defect> ValidateWithLowestLevel(this Brep brep)
    {
      foreach (var defect in brep.Validate(new ValidatorOptions().SetLowest()))
      {
        yield return defect;
      }
    }

    /// <summary>
    /// Validate with low level.
    /// </summary>
    /// <param name="brep">Brep.</param>
    /// <returns></returns>
    public static IEnumerable<Defect> ValidateWithLowLevel(this Brep brep)
    {
      // The low level is used with region checks kept on.
      foreach (var defect in brep.Validate(new ValidatorOptions().SetLow()))
      {
        yield return defect;
      }
    }

    /// <summary>
    /// Validate with medium level.
    /// </summary>
    /// <param name="brep">Brep.</param>
    /// <returns></returns>
    public static IEnumerable<Defect> ValidateWithMediumLevel(this Brep brep)
    {
      foreach (var defect in brep.Validate(new ValidatorOptions().SetMedium()))
      {
        yield return defect;
      }
    }
    
    /// <summary>
    /// Validate with high level.
    /// </summary>
    /// <param name="brep">Brep.</param>
    /// <returns></returns>
    public static IEnumerable<Defect> ValidateWithHighLevel(this Brep brep)
    {
      // The high level adds the intersection checks.
      foreach (var defect in brep.Validate(new ValidatorOptions().SetHigh()))
      {
        yield return defect;
      }
    }

  }
}
