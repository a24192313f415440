/*
 * Version-neutral base for swept-area solids read from any of three IFC schemas. It stores the
 * swept area and position references, using IfcId.Null when either is unset. Concrete subclasses
 * pass their values in through the protected constructor. Spawn cannot create an instance, because
 * the schema type is abstract in every supported version.
 */
namespace NotIfc.Geometry
{
    using System;

    using Ifc2x3 = NotIfc.Ifc2x3;
    using Ifc4 = NotIfc.Ifc4;
    using Ifc4x3 = NotIfc.Ifc4x3Add2;

    public abstract class SweptAreaSolid : SolidModel
    {
        /// <summary>
        /// Both references are IfcId.Null when the source attribute has no value.
        /// </summary>
        public readonly IfcId SweptArea;
        public readonly IfcId Position;

        /// <summary>
        /// Subclasses may override this to report their own kind.
        /// </summary>
        public override RepresentationItemId RepresentationItemId
            => RepresentationItemId.SweptAreaSolid;

        public SweptAreaSolid(Ifc2x3.IfcSweptAreaSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId,
                  item.SweptArea    .HasValue ? item.SweptArea    .Value : IfcId.Null,
                  item.Position     .HasValue ? item.Position     .Value : IfcId.Null)
        {
        }

        public SweptAreaSolid(Ifc4.IfcSweptAreaSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId,
                  item.SweptArea    .HasValue ? item.SweptArea    .Value : IfcId.Null,
                  item.Position     .HasValue ? item.Position     .Value : IfcId.Null)
        {
        }

        public SweptAreaSolid(Ifc4x3.IfcSweptAreaSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
                  item.SweptArea    .HasValue ? item.SweptArea    .Value : IfcId.Null,
                  item.Position     .HasValue ? item.Position     .Value : IfcId.Null)
        {
        }

        /// <summary>
        /// Shared by the three readers and by subclasses; the base constructor stores the version
        /// and id.
        /// </summary>
        protected SweptAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position)
            : base(version, ifcId)
        {
            SweptArea = sweptArea;
            Position  = position ;
        }

        /// <summary>
        /// Always throws: the three known versions throw Exception because the type is abstract
        /// there, and any other version throws NotImplementedException.
        /// </summary>
        public static SweptAreaSolid Spawn(Database db, IfcId sweptArea, IfcId position)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcSweptAreaSolid is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1  : throw new Exception("Ifc4Add2Tc1.IfcSweptAreaSolid is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw new Exception("Ifc4x3Add2.IfcSweptAreaSolid is abstract.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
