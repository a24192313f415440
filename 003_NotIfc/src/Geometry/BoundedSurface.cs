/*
 * Version-neutral wrapper for bounded surfaces that carries only the schema version and entity id,
 * and is concrete, unlike the bounded curve wrapper.
 */
using System;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public class BoundedSurface : Surface
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.BoundedSurface;
        public BoundedSurface(NotIfc.Ifc2x3.IfcBoundedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId) { }
        public BoundedSurface(NotIfc.Ifc4.IfcBoundedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) { }
        public BoundedSurface(NotIfc.Ifc4x3Add2.IfcBoundedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) { }

        /// <summary>
        /// Lets derived surface wrappers pass version and id straight to the base.
        /// </summary>
        protected BoundedSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }

        /// <summary>
        /// Only the 2x3 schema lets a plain bounded surface be created; there Spawn writes a new
        /// entity and wraps its id. The Ifc4 and Ifc4x3Add2 schemas treat the type as abstract and
        /// throw, and unknown versions throw NotImplementedException.
        /// </summary>
        public static BoundedSurface Spawn(Database db)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { var item = NotIfc.Ifc2x3.IfcBoundedSurface.Spawn(db.Database2x3); return new BoundedSurface(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw new Exception("Ifc4Add2Tc1.IfcBoundedSurface is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw new Exception("Ifc4x3Add2.IfcBoundedSurface is abstract.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
