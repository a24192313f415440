/*
 * Wraps shape representation entities from three IFC versions in one sealed schema-neutral type
 * derived from ShapeModel, and creates new ones. The public constructors read an existing entity
 * and map an absent context to IfcId.Null and an absent identifier, type or item list to null.
 * They pass everything to the private constructor, which forwards it unchanged to the base. Spawn
 * writes a new entity to the database for db.Version and returns an object built from the
 * arguments and the new entity's id.
 */
#nullable disable

using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class ShapeRepresentation : ShapeModel
    {
        /// <summary>
        /// Overrides the inherited kind tag with this class's own, so callers holding a
        /// Representation can tell shape representations apart by switching on it.
        /// </summary>
        public override RepresentationId RepresentationId { get { return RepresentationId.ShapeRepresentation; } }
        /// <summary>
        /// Identifier and type are stored as references to string entities and resolved through the
        /// entity's database. Items stays a list of ids of the representation items, not the items
        /// themselves.
        /// </summary>
        public ShapeRepresentation(Ifc2x3.IfcShapeRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public ShapeRepresentation(Ifc4.IfcShapeRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public ShapeRepresentation(Ifc4x3Add2.IfcShapeRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }

        /// <summary>
        /// Private, and the class is sealed, so every instance comes from a reading constructor or
        /// from Spawn. Each one therefore carries the id of an entity that was read from or written
        /// to a database.
        /// </summary>
        ShapeRepresentation(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items) : base(version, ifcId, contextOfItems, representationIdentifier, representationType, items) { }
        /// <summary>
        /// Writes a new shape representation to the database that matches db.Version. Null strings,
        /// a null item list and an IfcId.Null context become null entries, and each non-null string
        /// is spawned as a string entity first. Example: Spawn(db, ctx, "Body", null, items) on an
        /// Ifc2x3 database adds one string entity for "Body". It then adds a representation with
        /// context ctx, type null and the given items.
        /// </summary>
        public static ShapeRepresentation Spawn(Database db, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db_ = db.Database2x3;
                        // Only a null items argument maps to DataEntry.Null. An empty but non-null
                        // collection is written as a value.
                        var entity = Ifc2x3.IfcShapeRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        // Apart from the id, the returned object holds the arguments as given, not
                        // values read back from the stored entity.
                        return new ShapeRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                // Same steps as the Ifc2x3 branch, using the Ifc4 database and entity types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var db_ = db.Database4;
                        var entity = Ifc4.IfcShapeRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        return new ShapeRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                // Same steps again, using the Ifc4x3Add2 database and entity types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var db_ = db.Database4x3Add2;
                        var entity = Ifc4x3Add2.IfcShapeRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        return new ShapeRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                default:
                    // An unsupported version throws before any string or representation entity is
                    // written.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
