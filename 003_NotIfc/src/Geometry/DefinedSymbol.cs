/*
 * Wraps a defined symbol, which holds a definition id and a target id and exists only in the
 * Ifc2x3 schema. There is no constructor for the later versions. Spawn creates the entity only for
 * Ifc2x3 and throws for the other two known versions.
 */
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry {
    public sealed class DefinedSymbol : GeometricRepresentationItem {
        public readonly IfcId Definition;
        public readonly IfcId Target;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.DefinedSymbol;

        /// <summary>
        /// Absent definition or target attributes become IfcId.Null.
        /// </summary>
        public DefinedSymbol(IfcDefinedSymbol item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.Definition.HasValue?item.Definition!.Value:IfcId.Null,
                  item.Target.HasValue?item.Target!.Value:IfcId.Null) {
        }

        private DefinedSymbol(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId,
                IfcId definition,
                IfcId target)
            : base(version, ifcId) {
            Definition = definition;
            Target = target;
        }

        public static DefinedSymbol Spawn(Database db,
                IfcId definition,
                IfcId target) {
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
                        // Null ids are sent as DataEntry.Null entries, others as DataEntry.Value.
                        var item = IfcDefinedSymbol.Spawn(db.Database2x3,
                            definition.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, definition),
                            target.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, target));
                        return new(db.Version, item.IfcId, definition, target);
                    }
                // Ifc4 and Ifc4x3Add2 have no such entity, so spawning there throws a plain
                // Exception rather than NotImplementedException.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1." + nameof(IfcDefinedSymbol) + " does not exist.");
                    
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2." + nameof(IfcDefinedSymbol) + " does not exist.");
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
