/*
 * Wraps a clothoid spiral as a geometry item tagged with its schema version, keeping its entity
 * id, optional position and optional clothoid constant. The public constructor takes these values
 * from an existing Ifc4x3Add2 entity. Spawn first writes a new entity into the database and then
 * wraps it. Both paths end in the private constructor.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public sealed class Clothoid : Spiral
    {
        public readonly double? ClothoidConstant;

        /// <summary>
        /// An absent position becomes IfcId.Null and an absent constant becomes null, so callers
        /// test those values rather than the entity's HasValue flags.
        /// </summary>
        public Clothoid(Ifc4x3Add2.IfcClothoid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ClothoidConstant.HasValue ? item.ClothoidConstant.Value : null) { }
        private Clothoid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? clothoidConstant) : base(version, ifcId, position)
        {
            ClothoidConstant = clothoidConstant;
        }

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Clothoid;

        public new static Clothoid Spawn(Database db, IfcId position, double clothoidConstant)
        {
            switch (db.Version)
            {
                // Earlier schema versions have no clothoid, so Spawn throws here before anything
                // is written.
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1." + nameof(IfcClothoid) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw new Exception("Ifc4Add2Tc1." + nameof(IfcClothoid) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: 
                    {
                        var spiral = IfcClothoid.Spawn
                            (
                                db.Database4x3Add2,
                                position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                                new Entry<double>(DataEntry.Value, clothoidConstant)
                            );
                        // The wrapper takes the new entity's id from the database but keeps the
                        // position and constant the caller passed in.
                        return new Clothoid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, spiral.IfcId, position, clothoidConstant);
                    }
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
