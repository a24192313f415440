/*
 * Base for topological representation items; each constructor takes only the id and version from
 * an item of one of three schema versions. Spawn cannot create an instance.
 */
using System;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry {
  public abstract class TopologicalRepresentationItem : RepresentationItem {

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.TopologicalRepresentationItem;

    public TopologicalRepresentationItem(NotIfc.Ifc2x3.IfcTopologicalRepresentationItem item) : this(
      Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId) {
    }

    public TopologicalRepresentationItem(NotIfc.Ifc4.IfcTopologicalRepresentationItem item) : this(
      Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) {
    }

    public TopologicalRepresentationItem(NotIfc.Ifc4x3Add2.IfcTopologicalRepresentationItem item) : this(
      Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) {
    }

    protected TopologicalRepresentationItem(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) {
    }

    /// <summary>
    /// Always throws. For the three known versions it throws Exception because the entity is
    /// abstract in each schema; for any other version it throws NotImplementedException naming that
    /// version.
    /// </summary>
    public static TopologicalRepresentationItem Spawn(Database db) {
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          throw new Exception("Ifc2x3Tc1.IfcTopologicalRepresentationItem is abstract.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          throw new Exception("Ifc4Add2Tc1.IfcTopologicalRepresentationItem is abstract.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          throw new Exception("Ifc4x3Add2.IfcTopologicalRepresentationItem is abstract.");
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }

  }

}
