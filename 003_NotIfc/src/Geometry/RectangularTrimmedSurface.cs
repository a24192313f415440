/*
 * Wraps a trimmed surface as one version-neutral object for the three supported schemas: a
 * reference to a basis surface, two parameter pairs and two sense flags. The public constructors
 * copy an existing entity, turning each absent attribute into IfcId.Null or null. Spawn writes a
 * new entity into the database selected by db.Version and wraps it using the caller's arguments.
 * The base BoundedSurface receives only the version and id, so every trimming value is held in
 * this class.
 */
namespace NotIfc.Geometry
{
  public sealed class RectangularTrimmedSurface : BoundedSurface
  {
    /// <summary>
    /// Reference to the surface being trimmed; IfcId.Null when the source entity had none.
    /// </summary>
    public readonly IfcId BasisSurface;

    /// <summary>
    /// U1, V1, U2 and V2 are the four trimming parameters as read. Null marks a value missing in
    /// the source, and no order between the first and second pair is checked here.
    /// </summary>
    public readonly double? U1;

    public readonly double? V1;

    public readonly double? U2;

    public readonly double? V2;

    /// <summary>
    /// Usense and Vsense are nullable so that an unset flag is kept apart from false.
    /// </summary>
    public readonly bool? Usense;

    public readonly bool? Vsense;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.RectangularTrimmedSurface;

    /// <summary>
    /// The three public constructors differ only in their source type and in the version they
    /// record; the attribute mapping is the same in each.
    /// </summary>
    public RectangularTrimmedSurface(Ifc2x3.IfcRectangularTrimmedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.U1.HasValue ? item.U1.Value : null, item.V1.HasValue ? item.V1.Value : null, item.U2.HasValue ? item.U2.Value : null, item.V2.HasValue ? item.V2.Value : null, item.Usense.HasValue ? item.Usense.Value : null, item.Vsense.HasValue ? item.Vsense.Value : null) { }
    public RectangularTrimmedSurface(Ifc4.IfcRectangularTrimmedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.U1.HasValue ? item.U1.Value : null, item.V1.HasValue ? item.V1.Value : null, item.U2.HasValue ? item.U2.Value : null, item.V2.HasValue ? item.V2.Value : null, item.Usense.HasValue ? item.Usense.Value : null, item.Vsense.HasValue ? item.Vsense.Value : null) { }
    public RectangularTrimmedSurface(Ifc4x3Add2.IfcRectangularTrimmedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.U1.HasValue ? item.U1.Value : null, item.V1.HasValue ? item.V1.Value : null, item.U2.HasValue ? item.U2.Value : null, item.V2.HasValue ? item.V2.Value : null, item.Usense.HasValue ? item.Usense.Value : null, item.Vsense.HasValue ? item.Vsense.Value : null) { }
    /// <summary>
    /// Stores all seven values as given; nothing is validated or reordered.
    /// </summary>
    RectangularTrimmedSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisSurface, double? u1, double? v1, double? u2, double? v2, bool? usense, bool? vsense) : base(version, ifcId)
    {
      BasisSurface = basisSurface;
      U1 = u1;
      V1 = v1;
      U2 = u2;
      V2 = v2;
      Usense = usense;
      Vsense = vsense;
    }

    /// <summary>
    /// All numeric and flag arguments are non-nullable, so each is always written as a value entry;
    /// only basisSurface can become a Null entry. Example: Spawn(db, s, 0, 0, 1, 1, true, true)
    /// writes those six values as given, and none of the wrapper's fields is null.
    /// </summary>
    public static RectangularTrimmedSurface Spawn(Database db, IfcId basisSurface, double u1, double v1, double u2, double v2, bool usense, bool vsense)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcRectangularTrimmedSurface ifc2x3 = Ifc2x3.IfcRectangularTrimmedSurface.Spawn(db.Database2x3, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), new Entry<double>(DataEntry.Value, u1), new Entry<double>(DataEntry.Value, v1), new Entry<double>(DataEntry.Value, u2), new Entry<double>(DataEntry.Value, v2), new Entry<bool>(DataEntry.Value, usense), new Entry<bool>(DataEntry.Value, vsense));
          return new RectangularTrimmedSurface(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, basisSurface, u1, v1, u2, v2, usense, vsense);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcRectangularTrimmedSurface ifc4 = Ifc4.IfcRectangularTrimmedSurface.Spawn(db.Database4, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), new Entry<double>(DataEntry.Value, u1), new Entry<double>(DataEntry.Value, v1), new Entry<double>(DataEntry.Value, u2), new Entry<double>(DataEntry.Value, v2), new Entry<bool>(DataEntry.Value, usense), new Entry<bool>(DataEntry.Value, vsense));
          return new RectangularTrimmedSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, basisSurface, u1, v1, u2, v2, usense, vsense);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          Ifc4x3Add2.IfcRectangularTrimmedSurface ifc4x3Add2 = Ifc4x3Add2.IfcRectangularTrimmedSurface.Spawn(db.Database4x3Add2, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), new Entry<double>(DataEntry.Value, u1), new Entry<double>(DataEntry.Value, v1), new Entry<double>(DataEntry.Value, u2), new Entry<double>(DataEntry.Value, v2), new Entry<bool>(DataEntry.Value, usense), new Entry<bool>(DataEntry.Value, vsense));
          return new RectangularTrimmedSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, basisSurface, u1, v1, u2, v2, usense, vsense);
        // Unknown versions throw NotImplementedException with the version name.
        default:
          throw new System.NotImplementedException(db.Version.ToString());
      }
    }
  }
}
