/*
 * Wraps a faceted boundary-representation solid from any of three schema versions in one
 * version-neutral type that carries the version, the entity's IfcId and its Outer reference. The
 * public constructors read an existing schema entity. Spawn goes the other way: it creates a new
 * entity in the database that matches db.Version and wraps that entity's id.
 */
using System;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public class FacetedBrep : ManifoldSolidBrep
    {
        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.FacetedBrep;
        /// <summary>
        /// An absent Outer is stored as IfcId.Null, so callers test IsNull rather than an optional
        /// value.
        /// </summary>
        public FacetedBrep(IfcFacetedBrep item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null) { }
        public FacetedBrep(Ifc4.IfcFacetedBrep item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null) { }
        public FacetedBrep(Ifc4x3Add2.IfcFacetedBrep item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null) { }

        /// <summary>
        /// Protected, so subclasses can pass their own version, id and Outer through to
        /// ManifoldSolidBrep.
        /// </summary>
        protected FacetedBrep(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId outer) : base(version, ifcId, outer) { }

        #endregion

        #region Spawn

        /// <summary>
        /// 'new' hides the base Spawn, so which Spawn runs depends on the static type named at the
        /// call. Outer goes to the database as a Null entry when IsNull and as a Value entry
        /// otherwise. The returned wrapper keeps the argument itself and takes only the IfcId from
        /// the spawned entity.
        /// </summary>
        public static new FacetedBrep Spawn(Database db, IfcId outer)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var ifc2x3 = IfcFacetedBrep.Spawn(db.Database2x3, outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer));
                    return new FacetedBrep(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, outer);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4 = Ifc4.IfcFacetedBrep.Spawn(db.Database4, outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer));
                    return new FacetedBrep(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, outer);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2 = Ifc4x3Add2.IfcFacetedBrep.Spawn(db.Database4x3Add2, outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer));
                    return new FacetedBrep(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, outer);
                // Any version outside the three handled ones throws NotImplementedException naming
                // that version.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
