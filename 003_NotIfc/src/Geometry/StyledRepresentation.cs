/*
 * Wraps styled representation entities from Ifc2x3, Ifc4 and Ifc4x3Add2 in one sealed type derived
 * from StyleModel, and creates new ones. To read an existing entity, a public constructor turns
 * absent fields into null or IfcId.Null. It then goes through the private constructor and on to
 * StyleModel and Representation. Spawn is the creation path that StyleModel lacks: it writes a new
 * entity to the database for db.Version and returns a wrapper built from its own arguments and the
 * new id.
 */
#nullable disable

using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class StyledRepresentation : StyleModel
    {
        /// <summary>
        /// Replaces StyleModel's kind tag with this class's own, so callers switching on
        /// RepresentationId see the concrete kind.
        /// </summary>
        public override RepresentationId RepresentationId { get { return RepresentationId.StyledRepresentation; } }
        /// <summary>
        /// The two strings are held by the entity as references to string entities and are resolved
        /// here through its database. The context and Items remain ids.
        /// </summary>
        public StyledRepresentation(Ifc2x3.IfcStyledRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public StyledRepresentation(Ifc4.IfcStyledRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public StyledRepresentation(Ifc4x3Add2.IfcStyledRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }

        /// <summary>
        /// Private, so outside code gets instances only through the reading constructors or Spawn.
        /// </summary>
        StyledRepresentation(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items) : base(version, ifcId, contextOfItems, representationIdentifier, representationType, items) { }
        /// <summary>
        /// Writes a new styled representation into the database for db.Version. A null string, a
        /// null item list or an IfcId.Null context is written as a null entry. Each non-null string
        /// first becomes its own string entity, referenced by id. Example: Spawn(db, ctx, null,
        /// "Curve", items) on an Ifc4x3Add2 database adds one string entity for "Curve". It then
        /// adds a representation with identifier null, context ctx and the given items.
        /// </summary>
        public static StyledRepresentation Spawn(Database db, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db_ = db.Database2x3;
                        // The string entities are created while these arguments are evaluated, so
                        // they exist in the database before the representation that refers to
                        // them.
                        var entity = Ifc2x3.IfcStyledRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        // Only the id comes from the new entity. The other values are the caller's
                        // arguments.
                        return new StyledRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                // Same steps as the Ifc2x3 branch, against the Ifc4 database and types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var db_ = db.Database4;
                        var entity = Ifc4.IfcStyledRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        return new StyledRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                // Same steps again, against the Ifc4x3Add2 database and types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var db_ = db.Database4x3Add2;
                        var entity = Ifc4x3Add2.IfcStyledRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        return new StyledRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                default:
                    // Other versions throw before anything is written.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
