/*
 * Wraps a surface-of-revolution entity from any of three IFC schema versions behind one
 * version-neutral object. The public constructors read an existing schema-specific entity, and
 * Spawn creates a new one in the database's active schema. Both paths go through the private
 * constructor. That constructor hands the swept curve and position to SweptSurface and keeps the
 * axis reference here. An unset reference is always carried as IfcId.Null on the wrapper side. On
 * the database side it is carried as an Entry marked DataEntry.Null. A schema version that none of
 * the three branches handles ends in NotImplementedException.
 */
namespace NotIfc.Geometry
{
    using System;

    using Ifc2x3 = NotIfc.Ifc2x3;
    using Ifc4 = NotIfc.Ifc4;
    using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

    /// <summary>
    /// Sealed concrete subclass of the abstract SweptSurface, and the only one of the two whose
    /// Spawn creates an entity.
    /// </summary>
    public sealed class SurfaceOfRevolution : SweptSurface
    {
        /// <summary>
        /// Reference to the axis placement entity; it is IfcId.Null when the source attribute is
        /// unset or when Spawn was given a null id.
        /// </summary>
        public readonly IfcId AxisPosition;

        /// <summary>
        /// Overrides the SweptSurface value that the base would report, so code that switches on
        /// this id sees the concrete kind.
        /// </summary>
        public override RepresentationItemId RepresentationItemId
            => RepresentationItemId.SurfaceOfRevolution;

        /// <summary>
        /// Each public constructor takes the version from its overload, not from the item, and
        /// turns each absent optional reference into IfcId.Null.
        /// </summary>
        public SurfaceOfRevolution(Ifc2x3.IfcSurfaceOfRevolution item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId,
                  item.SweptCurve    .HasValue ? item.SweptCurve    .Value : IfcId.Null,
                  item.Position      .HasValue ? item.Position      .Value : IfcId.Null,
                  item.AxisPosition  .HasValue ? item.AxisPosition  .Value : IfcId.Null
                  )
        {
        }

        public SurfaceOfRevolution(Ifc4.IfcSurfaceOfRevolution item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId,
                  item.SweptCurve    .HasValue ? item.SweptCurve    .Value : IfcId.Null,
                  item.Position      .HasValue ? item.Position      .Value : IfcId.Null,
                  item.AxisPosition  .HasValue ? item.AxisPosition  .Value : IfcId.Null
                  )
        {
        }

        public SurfaceOfRevolution(Ifc4x3Add2.IfcSurfaceOfRevolution item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
                  item.SweptCurve    .HasValue ? item.SweptCurve    .Value : IfcId.Null,
                  item.Position      .HasValue ? item.Position      .Value : IfcId.Null,
                  item.AxisPosition  .HasValue ? item.AxisPosition  .Value : IfcId.Null
                  )
        {
        }

        /// <summary>
        /// Private, so the three readers and Spawn are the only ways to build one; the base stores
        /// the swept curve and position.
        /// </summary>
        private SurfaceOfRevolution(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptCurve, IfcId position, IfcId axisPosition)
            : base(version, ifcId, sweptCurve, position)
        {
            AxisPosition = axisPosition;
        }

        /// <summary>
        /// Picks the sub-database that matches db.Version and creates the schema entity there. It
        /// then wraps the new entity's IfcId together with the caller's own arguments.
        /// </summary>
        public static SurfaceOfRevolution Spawn(Database db, IfcId sweptCurve, IfcId position, IfcId axisPosition)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // Each id becomes an Entry: for example, an axisPosition of IfcId.Null is
                        // written as (DataEntry.Null, IfcId.Null), and any other id as
                        // (DataEntry.Value, id).
                        var snc = Ifc2x3.IfcSurfaceOfRevolution.Spawn(db.Database2x3, sweptCurve  .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptCurve),
                                                                                      position    .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                                                                                      axisPosition.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axisPosition)
                                                                    );
                        // The wrapper is built from the arguments, not re-read from the stored
                        // entity, so it holds exactly what the caller passed.
                        return new SurfaceOfRevolution(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, snc.IfcId, sweptCurve, position, axisPosition);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var snc = Ifc4.IfcSurfaceOfRevolution.Spawn(db.Database4, sweptCurve  .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptCurve),
                                                                                  position    .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                                                                                  axisPosition.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axisPosition)
                                                                    );
                        return new SurfaceOfRevolution(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, snc.IfcId, sweptCurve, position, axisPosition);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var snc = Ifc4x3Add2.IfcSurfaceOfRevolution.Spawn(db.Database4x3Add2, sweptCurve  .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptCurve),
                                                                                              position    .IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                                                                                              axisPosition.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axisPosition)
                                                                            );
                        return new SurfaceOfRevolution(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, snc.IfcId, sweptCurve, position, axisPosition);
                    }

                default:
                    // Any version outside the three cases throws, with the version name as the
                    // message.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
