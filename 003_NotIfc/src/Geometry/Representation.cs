/*
 * Wraps a representation entity as its context id, identifier and type strings, and item ids, and
 * can also write a new one into a database. The per-schema reading constructors resolve the two
 * string attributes through the entity's database and pass everything to one protected
 * constructor, which ShapeModel also reuses. Spawn goes the other way: it creates the schema
 * entity and string entities for its texts, then returns a wrapper for the result.
 */
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public class Representation : GeometryBase
    {
        public readonly IfcId ContextOfItems;
        public readonly string RepresentationIdentifier;
        public readonly string RepresentationType;
        public readonly ReadOnlyCollection<IfcId> Items;
        /// <summary>
        /// Subclasses override this kind tag, so callers can branch on the value instead of testing
        /// types.
        /// </summary>
        public virtual RepresentationId RepresentationId { get { return RepresentationId.Representation; } }


        /// <summary>
        /// Optional attributes map to sentinels. A missing context becomes IfcId.Null, a missing
        /// identifier or type text becomes null, and a missing item list becomes null rather than
        /// an empty collection.
        /// </summary>
        public Representation(Ifc2x3.IfcRepresentation item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
            item.IfcId,
            item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null,
            item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null,
            item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null,
            item.Items.HasValue ? item.Items.Value : null)
        {
        }

        public Representation(Ifc4.IfcRepresentation item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
            item.IfcId,
            item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null,
            item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null,
            item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null,
            item.Items.HasValue ? item.Items.Value : null)
        {
        }

        public Representation(Ifc4x3Add2.IfcRepresentation item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId,
            item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null,
            item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null,
            item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null,
            item.Items.HasValue ? item.Items.Value : null)
        {
        }

        protected Representation(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items) : base(version, ifcId)
        {
            ContextOfItems = contextOfItems;
            RepresentationIdentifier = representationIdentifier;
            RepresentationType = representationType;
            Items = items;
        }

        /// <summary>
        /// Only an IFC2x3 database can create an instance. For the two later schemas it throws
        /// because the entity is abstract there, and any other version throws
        /// NotImplementedException.
        /// </summary>
        public static Representation Spawn(Database db, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var dbXx = db.Database2x3;
                    // Each value becomes an Entry flagged Null or Value. Strings are first stored
                    // as their own ObteviaString entities and referenced by id, so a call with
                    // identifier "Body" and a null type adds two entities: the string and the
                    // representation.
                    var dbyy = Ifc2x3.IfcRepresentation.Spawn(
                        dbXx,
                        contextOfItems.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, contextOfItems),
                        representationIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(dbXx, representationIdentifier).IfcId),
                        representationType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(dbXx, representationType).IfcId),
                        items == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, items));
                    // The wrapper takes the new entity's id but keeps the caller's own values, so
                    // nothing is read back from the database. A null string here matches what the
                    // reading constructors produce for an absent one.
                    return new Representation(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                        dbyy.IfcId,
                        contextOfItems,
                        representationIdentifier,
                        representationType,
                        items
                        );


                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new System.Exception("Ifc4Add2Tc1.IfcRepresentation is abstract.");


                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new System.Exception("Ifc4x3Add2.IfcRepresentation is abstract.");


                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
