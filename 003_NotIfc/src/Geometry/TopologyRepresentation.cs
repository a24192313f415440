/*
 * Wraps topology representation entities from three IFC versions in one sealed schema-neutral type
 * derived from ShapeModel, alongside ShapeRepresentation, and creates new ones. Each public
 * constructor reads an existing entity, turning an absent context into IfcId.Null and an absent
 * identifier, type or item list into null. It passes the result through the private constructor to
 * ShapeModel. Spawn writes a new entity to the database chosen by db.Version and returns a wrapper
 * made from its arguments and the new entity's id.
 */
#nullable disable

using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class TopologyRepresentation : ShapeModel
    {
        /// <summary>
        /// Overrides the inherited kind tag, so code holding a ShapeModel or Representation can
        /// separate topology from shape representations by switching on it.
        /// </summary>
        public override RepresentationId RepresentationId { get { return RepresentationId.TopologyRepresentation; } }
        /// <summary>
        /// Present identifier and type are looked up as strings in the entity's own database, and
        /// absent ones become null. The context and the item list stay as ids.
        /// </summary>
        public TopologyRepresentation(Ifc2x3.IfcTopologyRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public TopologyRepresentation(Ifc4.IfcTopologyRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public TopologyRepresentation(Ifc4x3Add2.IfcTopologyRepresentation item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }

        /// <summary>
        /// Private, and the class is sealed, so the reading constructors and Spawn are the only
        /// ways to obtain an instance.
        /// </summary>
        TopologyRepresentation(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items) : base(version, ifcId, contextOfItems, representationIdentifier, representationType, items) { }
        /// <summary>
        /// Creates a topology representation entity in the database for db.Version. A null context
        /// id, string or item list becomes a null entry, and each present string is first stored as
        /// its own string entity. Example: Spawn(db, IfcId.Null, "Reference", "Edge", null) on an
        /// Ifc2x3 database adds two string entities. It then adds a representation whose context
        /// and items are null entries.
        /// </summary>
        public static TopologyRepresentation Spawn(Database db, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db_ = db.Database2x3;
                        // Because C# evaluates these arguments before the call, both string
                        // entities are written before the representation that refers to them.
                        var entity = Ifc2x3.IfcTopologyRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        // The wrapper takes the new entity's id, while the other values come from
                        // the arguments rather than from the stored entity.
                        return new TopologyRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                // Same steps as the Ifc2x3 branch, with the Ifc4 database and types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var db_ = db.Database4;
                        var entity = Ifc4.IfcTopologyRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        return new TopologyRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                // Same steps again, with the Ifc4x3Add2 database and types.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var db_ = db.Database4x3Add2;
                        var entity = Ifc4x3Add2.IfcTopologyRepresentation.Spawn(db_
                            , contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new (DataEntry.Value, contextOfItems)
                            , representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, representationIdentifier).IfcId)
                            , representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db_, representationType).IfcId)
                            , items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new(DataEntry.Value, items)
                            );
                        return new TopologyRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entity.IfcId, contextOfItems, representationIdentifier, representationType, items);
                    }
                default:
                    // An unsupported version throws before any entity is written.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
