/*
 * Serves as the abstract root of the geometry items. It passes the version and entity id to
 * GeometryBase and supplies a default RepresentationItemId that derived classes can override.
 */
using System;

namespace NotIfc.Geometry
{
  public abstract class RepresentationItem : GeometryBase
  {
    public virtual RepresentationItemId RepresentationItemId => RepresentationItemId.RepresentationItem;

    public RepresentationItem(Ifc2x3.IfcRepresentationItem item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
    { }

    public RepresentationItem(Ifc4.IfcRepresentationItem item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    { }

    public RepresentationItem(Ifc4x3Add2.IfcRepresentationItem item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    { }

    protected RepresentationItem(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId)
    { }

    /// <summary>
    /// Each known version throws because the schema entity is abstract, and unknown versions throw
    /// NotImplementedException, so this method never returns an instance.
    /// </summary>
    public static RepresentationItem Spawn(Database db)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          throw new Exception("Ifc2x3Tc1.IfcRepresentationItem is abstract.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          throw new Exception("Ifc4Add2Tc1.IfcRepresentationItem is abstract.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          throw new Exception("Ifc4x3Add2.IfcRepresentationItem is abstract.");
        default:
          throw new System.NotImplementedException(db.Version.ToString());
      }
    }
  }
}
