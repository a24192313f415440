namespace Teltazo.SolidsSharp.Polygon;

/// <summary>
/// Class to manipulate a polyhedral Brep object.
/// </summary>
public class IwPolyBrepLowLevelBuilder {
  #region Private Fields

  /// <summary>
  /// Every builder is bound to one brep, given when it is created through GetBuilder.
  /// </summary>
  private IwPolyBrep m_pBrep;

  #endregion

  private IwPolyBrepLowLevelBuilder(IwPolyBrep pBrep) => m_pBrep = pBrep;

  /// <summary>
  /// Gets a new builder.
  /// </summary>
  /// <param name="pBrep">The p brep.</param>
  /// <returns></returns>
  public static IwPolyBrepLowLevelBuilder GetBuilder(IwPolyBrep pBrep) => new IwPolyBrepLowLevelBuilder(pBrep);

  /// <summary>
  /// Creates a new empty shell for the region
  /// </summary>
  /// <param name="pRegion">Existing region.</param>
  /// <returns></returns>
  public IwPolyShell MakeEmptyShell(IwPolyRegion pRegion) => new IwPolyShell(pRegion);

  /// <summary>
  /// Creates a new empty loop for face.
  /// </summary>
  /// <param name="pFace">Existing face.</param>
  /// <returns></returns>
  public IwPolyLoop MakeEmptyLoop(IwPolyFace pFace) => new IwPolyLoop(pFace);
}
