/*
 * Represents a half-space solid bounded by a polygonal boundary as one version-neutral object over
 * the three supported schemas. The public constructors read an existing schema entity, turning
 * each absent attribute into IfcId.Null or null, and then pass it to the private constructor. That
 * constructor hands the shared half-space data to HalfSpaceSolid and keeps Position and
 * PolygonalBoundary here. Spawn goes the other way: it writes a new entity into the database that
 * matches db.Version and wraps the result, so the wrapper's IfcId is always the id of the entity
 * just created.
 */
using System;

namespace NotIfc.Geometry
{
  public sealed class PolygonalBoundedHalfSpace : HalfSpaceSolid
  {
    /// <summary>
    /// Reference to the placement entity; it is IfcId.Null when the source entity had no value.
    /// </summary>
    public readonly IfcId Position;

    /// <summary>
    /// Reference to the boundary entity; it is IfcId.Null when the source entity had no value.
    /// </summary>
    public readonly IfcId PolygonalBoundary;

    /// <summary>
    /// Overrides the default from RepresentationItem with this class's own kind.
    /// </summary>
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.PolygonalBoundedHalfSpace;

    /// <summary>
    /// A missing AgreementFlag becomes null, so the base keeps "not set" apart from false.
    /// </summary>
    public PolygonalBoundedHalfSpace(Ifc2x3.IfcPolygonalBoundedHalfSpace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.PolygonalBoundary.HasValue ? item.PolygonalBoundary.Value : IfcId.Null) { }
    public PolygonalBoundedHalfSpace(Ifc4.IfcPolygonalBoundedHalfSpace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.PolygonalBoundary.HasValue ? item.PolygonalBoundary.Value : IfcId.Null) { }
    public PolygonalBoundedHalfSpace(Ifc4x3Add2.IfcPolygonalBoundedHalfSpace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.PolygonalBoundary.HasValue ? item.PolygonalBoundary.Value : IfcId.Null) { }
    /// <summary>
    /// All public constructors and Spawn end here. The base receives baseSurface and agreementFlag,
    /// and this class keeps only its two own references.
    /// </summary>
    PolygonalBoundedHalfSpace(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId baseSurface, bool? agreementFlag, IfcId position, IfcId polygonalBoundary) : base(version, ifcId, baseSurface, agreementFlag)
    {
      Position = position;
      PolygonalBoundary = polygonalBoundary;
    }

    /// <summary>
    /// Creates the entity in the schema database chosen by db.Version and returns its wrapper. The
    /// wrapper is built from the arguments, not read back from the new entity. Example: a position
    /// of IfcId.Null is written as Entry(DataEntry.Null, IfcId.Null), and the returned object still
    /// holds IfcId.Null in Position.
    /// </summary>
    public static PolygonalBoundedHalfSpace Spawn(Database db, IfcId baseSurface, bool agreementFlag, IfcId position, IfcId polygonalBoundary)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          // agreementFlag is a plain bool here, so it is always written as a value entry; only the
          // IfcId arguments can become Null entries.
          Ifc2x3.IfcPolygonalBoundedHalfSpace ifc2x3 = Ifc2x3.IfcPolygonalBoundedHalfSpace.Spawn(db.Database2x3, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), polygonalBoundary.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, polygonalBoundary));
          return new PolygonalBoundedHalfSpace(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, baseSurface, agreementFlag, position, polygonalBoundary);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcPolygonalBoundedHalfSpace ifc4 = Ifc4.IfcPolygonalBoundedHalfSpace.Spawn(db.Database4, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), polygonalBoundary.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, polygonalBoundary));
          return new PolygonalBoundedHalfSpace(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, baseSurface, agreementFlag, position, polygonalBoundary);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          Ifc4x3Add2.IfcPolygonalBoundedHalfSpace ifc4x3Add2 = Ifc4x3Add2.IfcPolygonalBoundedHalfSpace.Spawn(db.Database4x3Add2, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), polygonalBoundary.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, polygonalBoundary));
          return new PolygonalBoundedHalfSpace(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, baseSurface, agreementFlag, position, polygonalBoundary);
        // Any version other than the three handled ones throws NotImplementedException with the
        // version name, and nothing is written.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
