/*
 * Version-neutral wrapper for a swept disk solid, read from or created in any of three IFC
 * schemas. The public constructors copy the directrix reference and four numeric attributes. A
 * missing attribute becomes IfcId.Null or a null double. Spawn writes a new entity into the
 * sub-database for db.Version. It then returns a wrapper built from the caller's arguments, tagged
 * with the new entity's id. Optional numbers travel as nullable doubles here and as Entry values
 * marked Null or Value in the database.
 */
namespace NotIfc.Geometry
{
    using System;

    using Ifc2x3    = NotIfc.Ifc2x3;
    using Ifc4      = NotIfc.Ifc4;
    using Ifc4x3    = NotIfc.Ifc4x3Add2;

    public class SweptDiskSolid : SolidModel
    {
        /// <summary>
        /// Reference to the curve that the disk follows, or IfcId.Null when unset.
        /// </summary>
        public readonly IfcId   Directrix  ;
        /// <summary>
        /// Nullable when read, because the source attribute may be absent; Spawn, however, takes a
        /// plain double, so spawned instances always have a radius.
        /// </summary>
        public readonly double? Radius     ;
        /// <summary>
        /// These three are null whenever the source attribute or the Spawn argument has no value.
        /// </summary>
        public readonly double? InnerRadius;
        public readonly double? StartParam ;
        public readonly double? EndParam   ;

        public override RepresentationItemId RepresentationItemId
            => RepresentationItemId.SweptDiskSolid;

        /// <summary>
        /// Each overload sets the version from its parameter type and maps every absent attribute
        /// to IfcId.Null or null.
        /// </summary>
        public SweptDiskSolid(Ifc2x3.IfcSweptDiskSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.InnerRadius.HasValue ? item.InnerRadius.Value : null, item.StartParam.HasValue ? item.StartParam.Value : null, item.EndParam.HasValue ? item.EndParam.Value : null) { }
        public SweptDiskSolid(Ifc4.IfcSweptDiskSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.InnerRadius.HasValue ? item.InnerRadius.Value : null, item.StartParam.HasValue ? item.StartParam.Value : null, item.EndParam.HasValue ? item.EndParam.Value : null) { }
        public SweptDiskSolid(Ifc4x3Add2.IfcSweptDiskSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.InnerRadius.HasValue ? item.InnerRadius.Value : null, item.StartParam.HasValue ? item.StartParam.Value : null, item.EndParam.HasValue ? item.EndParam.Value : null) { }
        /// <summary>
        /// Protected, so subclasses can pass values straight through; the base stores the version
        /// and id.
        /// </summary>
        protected SweptDiskSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId directrix, double? radius, double? innerRadius, double? startParam, double? endParam) : base(version, ifcId)
        {
            Directrix   = directrix  ;
            Radius      = radius     ;
            InnerRadius = innerRadius;
            StartParam  = startParam ;
            EndParam    = endParam   ;
        }

        /// <summary>
        /// Only directrix and the three nullable doubles can be written as Null; radius is always
        /// written as a value.
        /// </summary>
        public static SweptDiskSolid Spawn(Database db, IfcId directrix, double radius, double? innerRadius, double? startParam, double? endParam)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // The five Entry arguments are built in attribute order: directrix,
                        // radius, inner radius, start, end.
                        var snc = Ifc2x3.IfcSweptDiskSolid.Spawn(db.Database2x3,
                            directrix    .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
                                                   new Entry<double>(DataEntry.Value, radius),
                            innerRadius.HasValue ? new Entry<double>(DataEntry.Value, innerRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                            startParam .HasValue ? new Entry<double>(DataEntry.Value, startParam .Value) : new Entry<double>(DataEntry.Null, 0),
                            endParam   .HasValue ? new Entry<double>(DataEntry.Value, endParam   .Value) : new Entry<double>(DataEntry.Null, 0)
                            );
                        // The wrapper keeps the caller's values as passed, not values re-read from
                        // the stored entity.
                        return new SweptDiskSolid(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, snc.IfcId,
                            directrix,
                            radius,
                            innerRadius,
                            startParam ,
                            endParam
                            );
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var snc = Ifc4.IfcSweptDiskSolid.Spawn(db.Database4,
                            directrix    .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
                                                   new Entry<double>(DataEntry.Value, radius),
                            innerRadius.HasValue ? new Entry<double>(DataEntry.Value, innerRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                            startParam .HasValue ? new Entry<double>(DataEntry.Value, startParam .Value) : new Entry<double>(DataEntry.Null, 0),
                            endParam   .HasValue ? new Entry<double>(DataEntry.Value, endParam   .Value) : new Entry<double>(DataEntry.Null, 0)
                            );
                        return new SweptDiskSolid(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, snc.IfcId,
                            directrix,
                            radius,
                            innerRadius,
                            startParam ,
                            endParam
                            );
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var snc = Ifc4x3.IfcSweptDiskSolid.Spawn(db.Database4x3Add2,
                            directrix    .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
                                                   new Entry<double>(DataEntry.Value, radius),
                            innerRadius.HasValue ? new Entry<double>(DataEntry.Value, innerRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                            startParam .HasValue ? new Entry<double>(DataEntry.Value, startParam .Value) : new Entry<double>(DataEntry.Null, 0),
                            endParam   .HasValue ? new Entry<double>(DataEntry.Value, endParam   .Value) : new Entry<double>(DataEntry.Null, 0)
                            );
                        return new SweptDiskSolid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, snc.IfcId,
                            directrix,
                            radius,
                            innerRadius,
                            startParam ,
                            endParam
                            );
                    }

                default:
                    // Any version without a branch above throws, with the version name as the
                    // message.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
