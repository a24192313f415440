/*
 * Wraps a cosine spiral, an entity that only the Ifc4x3Add2 schema has, as a geometry item tagged
 * with its schema version. It holds the entity id, an optional position, and the cosine and
 * constant terms. The public constructor reads an existing entity. Spawn writes a new entity into
 * the Ifc4x3Add2 database and then wraps the new id together with the caller's values.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public sealed class CosineSpiral : Spiral
    {
        public readonly double? CosineTerm;
        public readonly double? ConstantTerm;

        /// <summary>
        /// Each absent attribute of the source entity maps to IfcId.Null or to null on the wrapper.
        /// </summary>
        public CosineSpiral(Ifc4x3Add2.IfcCosineSpiral item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.CosineTerm.HasValue ? item.CosineTerm.Value : null, item.ConstantTerm.HasValue ? item.ConstantTerm.Value : null) { }
        private CosineSpiral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? cosineTerm, double? constantTerm) : base(version, ifcId, position)
        {
            CosineTerm = cosineTerm;
            ConstantTerm = constantTerm;
        }

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CosineSpiral;

        /// <summary>
        /// The cosine term is required, but the constant term may be null. A null constant term is
        /// written as a Null entry in the database and stays null on the returned wrapper.
        /// </summary>
        public new static CosineSpiral Spawn(Database db, IfcId position, double cosineTerm, double? constantTerm)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1." + nameof(IfcCosineSpiral) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw new Exception("Ifc4Add2Tc1." + nameof(IfcCosineSpiral) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var spiral = IfcCosineSpiral.Spawn
                            (
                                db.Database4x3Add2,
                                position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                                new Entry<double>(DataEntry.Value, cosineTerm),
                                constantTerm.HasValue ? new Entry<double>(DataEntry.Value, constantTerm.Value) : new Entry<double>(DataEntry.Null, 0d)
                            );
                        return new CosineSpiral(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, spiral.IfcId, position, cosineTerm, constantTerm);
                    }
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
