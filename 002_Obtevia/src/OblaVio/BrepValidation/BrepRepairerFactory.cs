/*
 * Chooses a repairer by unwrapping the brep with Get() and matching its runtime type. An IwBrep
 * gets a BrepRepairer and an IwPolyBrep gets a PolyBrepRepairer.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepVariants;

namespace OblaVio.BrepValidation
{
  public static class BrepRepairerFactory
  {
    /// <summary>
    /// Creates brep repairer with IwBrep enclosed.
    /// </summary>
    /// <param name="brep"></param>
    /// <returns></returns>
    public static IBrepRepairer Create(Brep brep)
    {
      switch (brep.Get())
      {
        case IwBrep b:
          return new BrepRepairer(b);
        case IwPolyBrep pb:
          return new PolyBrepRepairer(pb);
        default:
          break;
      }

      // Any other wrapped type yields null, so callers must check the result for null.
      return null;
    }
  }
}
