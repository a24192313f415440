/*
 * Wraps geometric representation context entities from the Ifc2x3, Ifc4 and Ifc4x3Add2 schemas in
 * one schema-neutral object, and creates new ones. The three public constructors read an existing
 * entity. They turn absent strings and numbers into null and absent references into IfcId.Null,
 * then all pass into the protected constructor. Spawn goes the other way: it chooses the database
 * for db.Version, writes a new entity there, and returns a wrapper built from its own arguments
 * plus the new entity's id.
 */
#nullable disable

using System;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public class GeometricRepresentationContext : RepresentationContext
    {
        /// <summary>
        /// Null when the source entity leaves the dimension unset. Objects made by Spawn always
        /// carry a value, because Spawn takes a plain int.
        /// </summary>
        public readonly int? CoordinateSpaceDimension;
        /// <summary>
        /// Null when unset. Spawn writes a missing precision as a null entry, not as zero.
        /// </summary>
        public readonly double? Precision;
        /// <summary>
        /// This field and TrueNorth hold other entities by id, not the entities themselves.
        /// IfcId.Null marks an absent reference, both when read from an entity and when passed to
        /// Spawn.
        /// </summary>
        public readonly IfcId WorldCoordinateSystem;
        public readonly IfcId TrueNorth;
        /// <summary>
        /// Overrides the inherited kind tag with the one for this class, so code holding a
        /// RepresentationContext can switch on it without a type test.
        /// </summary>
        public override RepresentationContextId RepresentationContextId { get { return RepresentationContextId.GeometricRepresentationContext; } }

        /// <summary>
        /// The identifier and type attributes are references to string entities, so a present one
        /// is resolved through the entity's own database and an absent one becomes null. The
        /// version tag is fixed by the parameter's schema, here Ifc2x3Tc1.
        /// </summary>
        public GeometricRepresentationContext(Ifc2x3.IfcGeometricRepresentationContext item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null, item.CoordinateSpaceDimension.HasValue ? item.CoordinateSpaceDimension.Value : null, item.Precision.HasValue ? item.Precision.Value : null, item.WorldCoordinateSystem.HasValue ? item.WorldCoordinateSystem.Value : IfcId.Null, item.TrueNorth.HasValue ? item.TrueNorth.Value : IfcId.Null) { }
        /// <summary>
        /// Same mapping for an Ifc4 entity, tagged Ifc4Add2Tc1. The three reading constructors
        /// differ only in source type and tag.
        /// </summary>
        public GeometricRepresentationContext(Ifc4.IfcGeometricRepresentationContext item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null, item.CoordinateSpaceDimension.HasValue ? item.CoordinateSpaceDimension.Value : null, item.Precision.HasValue ? item.Precision.Value : null, item.WorldCoordinateSystem.HasValue ? item.WorldCoordinateSystem.Value : IfcId.Null, item.TrueNorth.HasValue ? item.TrueNorth.Value : IfcId.Null) { }
        public GeometricRepresentationContext(Ifc4x3Add2.IfcGeometricRepresentationContext item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null, item.CoordinateSpaceDimension.HasValue ? item.CoordinateSpaceDimension.Value : null, item.Precision.HasValue ? item.Precision.Value : null, item.WorldCoordinateSystem.HasValue ? item.WorldCoordinateSystem.Value : IfcId.Null, item.TrueNorth.HasValue ? item.TrueNorth.Value : IfcId.Null) { }
        /// <summary>
        /// Only the reading constructors, Spawn and subclasses can set the fields. Version, id and
        /// both strings go to the base class.
        /// </summary>
        protected GeometricRepresentationContext(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string contextIdentifier, string contextType, int? coordinateSpaceDimension, double? precision, IfcId worldCoordinateSystem, IfcId trueNorth) : base(version, ifcId, contextIdentifier, contextType)
        {
            CoordinateSpaceDimension = coordinateSpaceDimension;
            Precision = precision;
            WorldCoordinateSystem = worldCoordinateSystem;
            TrueNorth = trueNorth;
        }

        /// <summary>
        /// Creates a new context entity in the database that matches db.Version and wraps it. A
        /// null string or an IfcId.Null reference becomes a null entry, and a missing precision
        /// becomes a null entry with a 0 placeholder. Example: Spawn(db, "Model", null, 3, null,
        /// axisId, IfcId.Null) on an Ifc4 database writes one string entity for "Model". It then
        /// writes a context with identifier set, type null, dimension 3, precision null, placement
        /// axisId and true north null.
        /// </summary>
        public static GeometricRepresentationContext Spawn(Database db, string contextIdentifier, string contextType, int coordinateSpaceDimension, double? precision, IfcId worldCoordinateSystem, IfcId trueNorth)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db_ = db.Database2x3;
                        // Each non-null string is first spawned as its own string entity and
                        // referenced by that entity's IfcId. C# evaluates these arguments before
                        // the call, so the string entities enter the database ahead of the context
                        // that points at them.
                        var entity = Ifc2x3.IfcGeometricRepresentationContext.Spawn(db_
                            , contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, contextIdentifier).IfcId)
                            , contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, contextType).IfcId)
                            , new(DataEntry.Value, coordinateSpaceDimension)
                            , precision.HasValue ? new(DataEntry.Value, precision.Value) : new Entry<double>(DataEntry.Null, 0d)
                            , worldCoordinateSystem.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, worldCoordinateSystem)
                            , trueNorth.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, trueNorth)
                            );
                        // The wrapper takes the new entity's id, but every other value comes
                        // straight from the arguments and is not read back from the entity.
                        return new GeometricRepresentationContext(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entity.IfcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth);
                    }
                // Same steps as the Ifc2x3 branch, against the Ifc4 database and entity types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var db_ = db.Database4;
                        var entity = Ifc4.IfcGeometricRepresentationContext.Spawn(db_
                            , contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, contextIdentifier).IfcId)
                            , contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, contextType).IfcId)
                            , new(DataEntry.Value, coordinateSpaceDimension)
                            , precision.HasValue ? new(DataEntry.Value, precision.Value) : new Entry<double>(DataEntry.Null, 0d)
                            , worldCoordinateSystem.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, worldCoordinateSystem)
                            , trueNorth.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, trueNorth)
                            );
                        return new GeometricRepresentationContext(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entity.IfcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth);
                    }
                // Same steps again, against the Ifc4x3Add2 database and entity types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var db_ = db.Database4x3Add2;
                        var entity = Ifc4x3Add2.IfcGeometricRepresentationContext.Spawn(db_
                            , contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, contextIdentifier).IfcId)
                            , contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, contextType).IfcId)
                            , new(DataEntry.Value, coordinateSpaceDimension)
                            , precision.HasValue ? new(DataEntry.Value, precision.Value) : new Entry<double>(DataEntry.Null, 0d)
                            , worldCoordinateSystem.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, worldCoordinateSystem)
                            , trueNorth.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, trueNorth)
                            );
                        return new GeometricRepresentationContext(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entity.IfcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth);
                    }
                default:
                    // Any other version throws here, before anything is written to the database.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
