/*
 * Wraps an ellipse record from any of three schema versions in one version-neutral object, and
 * creates new ellipse records in a database. The public constructors read an existing schema item.
 * They turn an unset position into IfcId.Null and unset semi-axes into null, then pass everything
 * to one private constructor. Spawn works the other way: it picks the schema-specific database
 * from db.Version, writes the record there, and builds the wrapper from the id that this write
 * returns and the arguments it was given.
 */
using System;

namespace NotIfc.Geometry
{
    public sealed class Ellipse : Conic
    {
        /// <summary>
        /// Null when the source item left the attribute unset. Ellipses made by Spawn always have
        /// both values.
        /// </summary>
        public readonly double? SemiAxis1, SemiAxis2;
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Ellipse;

        public Ellipse(Ifc2x3.IfcEllipse item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SemiAxis1.HasValue ? item.SemiAxis1.Value : null, item.SemiAxis2.HasValue ? item.SemiAxis2.Value : null) { }
        public Ellipse(Ifc4.IfcEllipse item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SemiAxis1.HasValue ? item.SemiAxis1.Value : null, item.SemiAxis2.HasValue ? item.SemiAxis2.Value : null) { }
        public Ellipse(Ifc4x3Add2.IfcEllipse item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SemiAxis1.HasValue ? item.SemiAxis1.Value : null, item.SemiAxis2.HasValue ? item.SemiAxis2.Value : null) { }
        /// <summary>
        /// Every path, reading or spawning, ends here. Only the two semi-axes are kept in this
        /// class; version, id and position go to Conic.
        /// </summary>
        Ellipse(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? semiAxis1, double? semiAxis2) : base(version, ifcId, position)
        {
            SemiAxis1 = semiAxis1; SemiAxis2 = semiAxis2;
        }

        public static Ellipse Spawn(Database db, IfcId position, double semiAxis1, double semiAxis2)
        {
            // The cases differ only in schema namespace and target database. The wrapper keeps the
            // caller's position even when it is IfcId.Null, which matches the null entry written
            // to the record.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcEllipse.Spawn(db.Database2x3,
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, semiAxis1),
                            new Entry<double>(DataEntry.Value, semiAxis2));
                        return new Ellipse(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, position, semiAxis1, semiAxis2);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcEllipse.Spawn(db.Database4,
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, semiAxis1),
                            new Entry<double>(DataEntry.Value, semiAxis2));
                        return new Ellipse(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, position, semiAxis1, semiAxis2);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcEllipse.Spawn(db.Database4x3Add2,
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, semiAxis1),
                            new Entry<double>(DataEntry.Value, semiAxis2));
                        return new Ellipse(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, position, semiAxis1, semiAxis2);
                    }
                // Versions without a case throw here, with the version name as the message, before
                // anything is written.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
