/*
 * Wraps a polyline entity, an ordered list of point references, in one version-neutral object for
 * the three supported schemas. The constructors copy an existing entity's Points, which is null
 * when absent. Spawn writes a new entity into the database for db.Version and then wraps it.
 */
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
  public sealed class Polyline : BoundedCurve
  {
    /// <summary>
    /// References to the point entities in order. The value is null when the source entity has no
    /// Points, and that case is kept apart from an empty collection.
    /// </summary>
    public readonly ReadOnlyCollection<IfcId> Points;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.Polyline;

    public Polyline(Ifc2x3.IfcPolyline item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Points.HasValue ? item.Points.Value : null)
    { }

    public Polyline(Ifc4.IfcPolyline item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Points.HasValue ? item.Points.Value : null)
    { }

    public Polyline(Ifc4x3Add2.IfcPolyline item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Points.HasValue ? item.Points.Value : null)
    { }

    Polyline(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> points) : base(version, ifcId)
    {
      Points = points;
    }

    /// <summary>
    /// Only a null points list becomes a Null entry; an empty list is still written as a value. The
    /// caller's collection object is stored in Points as given.
    /// </summary>
    public static Polyline Spawn(Database db, ReadOnlyCollection<IfcId> points)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcPolyline ifc2x3 = Ifc2x3.IfcPolyline.Spawn(db.Database2x3, points == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, points));
          return new Polyline(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, points);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          Ifc4.IfcPolyline ifc4 = Ifc4.IfcPolyline.Spawn(db.Database4, points == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, points));
          return new Polyline(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, points);
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          Ifc4x3Add2.IfcPolyline ifc4x3Add2 = Ifc4x3Add2.IfcPolyline.Spawn(db.Database4x3Add2, points == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, points));
          return new Polyline(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, points);
        // Unsupported versions throw NotImplementedException with the version name.
        default:
          throw new System.NotImplementedException(db.Version.ToString());
      }
    }
  }
}
