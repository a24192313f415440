/*
 * Byte-sized tags that name which concrete subtype sits behind an abstract geometry reference:
 * placements, product representations, profile definitions, representation contexts and
 * representations. Every enum reserves zero for Null, so a default-initialized tag means no
 * reference.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
  #region cast
  public enum ObjectPlacementId : byte
  {
    Null = 0,
    /// <summary>
    /// The abstract supertype gets its own tag, separate from its concrete placement forms.
    /// </summary>
    ObjectPlacement = 1,
    GridPlacement = 2,
    LinearPlacement = 3,
    LocalPlacement = 4,
  }
  public enum ProductRepresentationId : byte
  {
    Null = 0,
    ProductRepresentation = 1,
    MaterialDefinitionRepresentation = 2,
    ProductDefinitionShape = 3,
  }
  public enum ProfileDefId : byte
  {
    Null = 0,
    ProfileDef = 1,
    ArbitraryClosedProfileDef = 2,
    ArbitraryProfileDefWithVoids = 3,
    ArbitraryOpenProfileDef = 4,
    CenterLineProfileDef = 5,
    CompositeProfileDef = 6,
    DerivedProfileDef = 7,
    MirroredProfileDef = 8,
    OpenCrossProfileDef = 9,
    /// <summary>
    /// The parameterized supertype is tag 10, and its concrete shape profiles follow as 11 through
    /// 26.
    /// </summary>
    ParameterizedProfileDef = 10,
    AsymmetricIShapeProfileDef = 11,
    CircleProfileDef = 12,
    CircleHollowProfileDef = 13,
    CraneRailAShapeProfileDef = 14,
    CraneRailFShapeProfileDef = 15,
    CShapeProfileDef = 16,
    EllipseProfileDef = 17,
    IShapeProfileDef = 18,
    LShapeProfileDef = 19,
    RectangleProfileDef = 20,
    RectangleHollowProfileDef = 21,
    RoundedRectangleProfileDef = 22,
    TrapeziumProfileDef = 23,
    TShapeProfileDef = 24,
    UShapeProfileDef = 25,
    ZShapeProfileDef = 26,
  }
  public enum RepresentationContextId : byte
  {
    Null = 0,
    RepresentationContext = 1,
    GeometricRepresentationContext = 2,
    GeometricRepresentationSubContext = 3,
  }
  public enum RepresentationId : byte
  {
    Null = 0,
    Representation = 1,
    ShapeModel = 2,
    ShapeRepresentation = 3,
    TopologyRepresentation = 4,
    StyleModel = 5,
    StyledRepresentation = 6,
  }
  #endregion
}
