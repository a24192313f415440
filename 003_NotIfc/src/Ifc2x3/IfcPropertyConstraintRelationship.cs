using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>Entity IfcPropertyConstraintRelationship</summary>
    public sealed class  IfcPropertyConstraintRelationship : IfcBase
    {
        /// <summary>Attribute RelatingConstraint, EXPRESS definition: RelatingConstraint : IfcConstraint;</summary>
        public readonly Entry<IfcId> RelatingConstraint;
        /// <summary>Attribute RelatedProperties, EXPRESS definition: RelatedProperties : SET [1:?] OF IfcProperty;</summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedProperties;
        /// <summary>Attribute Name, EXPRESS definition: Name : OPTIONAL IfcLabel;</summary>
        public readonly Entry<IfcId> Name;
        /// <summary>Attribute Description, EXPRESS definition: Description : OPTIONAL IfcText;</summary>
        public readonly Entry<IfcId> Description;

        /// <summary>Common ClassId method for all Ifc objects</summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcPropertyConstraintRelationship; }

        /// <summary>Constructor for database import</summary>
        public IfcPropertyConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> relatingConstraint_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProperties_2, Entry<IfcId> name_3, Entry<IfcId> description_4)
        : this(database, id, relatingConstraint_1, relatedProperties_2, name_3, description_4, ComputeContentHash(relatingConstraint_1, relatedProperties_2, name_3, description_4))
        {
            // Import and copy paths go through this constructor, so the entity always registers
            // itself under the given id. The content hash is computed before registering, so it is
            // set when the database sees the entity.
            AddToDatabase();
        }

        /// <summary>Most basic Constructor, usually private, check if database already has a similar object before calling</summary>
        private IfcPropertyConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> relatingConstraint_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProperties_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
        : base(database, id, contentHash)
        {
            RelatingConstraint = relatingConstraint_1;
            RelatedProperties = relatedProperties_2;
            Name = name_3;
            Description = description_4;
        }

        /// <summary>Creates a new IfcPropertyConstraintRelationship add it to the database. If there already is a IfcPropertyConstraintRelationship with similar data in the database, no new IfcPropertyConstraintRelationship will be created in the database, rather a reference to the existing one will be returned.</summary>
        public static IfcPropertyConstraintRelationship Spawn(IfcDatabase db, Entry<IfcId> relatingConstraint_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProperties_2, Entry<IfcId> name_3, Entry<IfcId> description_4)
        {
            uint contentHash = ComputeContentHash(relatingConstraint_1, relatedProperties_2, name_3, description_4);
            // This probe entity has no database and a null id and is never added. It exists only
            // so the database can match it by content hash and content against stored entities.
            IEnumerable<IfcId>? ids = db.ExistingIfcId(new IfcPropertyConstraintRelationship(null, NotIfc.IfcId.Null, relatingConstraint_1, relatedProperties_2, name_3, description_4, contentHash));
            // When several stored entities match, the smallest id is returned, so repeated calls
            // with the same data resolve to the same entity.
            if (ids != null) return (IfcPropertyConstraintRelationship)db.GetObject(new NotIfc.IfcId(ids.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, so it never collides with an existing
            // entity. For example, a maximum of 41 gives 42.
            IfcPropertyConstraintRelationship item = new IfcPropertyConstraintRelationship(db, new IfcId(db.MaxIfcId() + 1), relatingConstraint_1, relatedProperties_2, name_3, description_4, contentHash);
            // The private constructor does not register the entity, so Spawn must add it to the
            // database explicitly.
            item.AddToDatabase();
            return item;
        }

        /// <summary>Parse IfcPropertyConstraintRelationship from IFC string list containing the data of a Part 21 file</summary>
        public static (bool, IfcBase) TryPropertyConstraintRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, List<string> data)
        {
            bool ok = true;
            string s;
            // A missing trailing field is read as "$", the unset marker. It then parses as an
            // unset entry and no error is raised for it.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingConstraint_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); relatingConstraint_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            // On a parse failure the entry becomes Null with an empty id collection rather than a
            // null reference. Later code that reads Value then never sees null from this path. The
            // entity is still created, and ok reports the failure.
            if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProperties_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); relatedProperties_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            return (ok, new IfcPropertyConstraintRelationship(database, id, relatingConstraint_1, relatedProperties_2, name_3, description_4));
        }

        /// <summary>Formating the data of this IfcPropertyConstraintRelationship for use in a Part 21 file</summary>
        public override string ToString()
        {
            // The relating constraint and the related set are written directly. Name and
            // Description go through SelectToIfcString with the database, so referenced values are
            // written in their select form. The attribute order must match the parse order.
            return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYCONSTRAINTRELATIONSHIP(" + RelatingConstraint.ToIfcString() + "," + RelatedProperties.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + ");";
        }

        /// <summary>Produces IfcIds of IfcBase referenced by this IfcBase</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (RelatingConstraint.Data == DataEntry.Value) { IfcId id = RelatingConstraint.Value; if (!id.IsNull) yield return RelatingConstraint.Value; }
            // Null ids inside the set are skipped, so callers only receive real references.
            if (RelatedProperties.Data == DataEntry.Value && !(RelatedProperties.Value is null)) foreach (var id in RelatedProperties.Value.Where(id => !id.IsNull)) yield return id;
            if (Name.Data == DataEntry.Value) { IfcId id = Name.Value; if (!id.IsNull) yield return Name.Value; }
            if (Description.Data == DataEntry.Value) { IfcId id = Description.Value; if (!id.IsNull) yield return Description.Value; }
        }

        /// <summary>Create a copy of this IfcPropertyConstraintRelationship in a different IfcDatabase, use a dictionary to input which IfcIds should be replaced by other IfcIds. The copy will get new free Ids if the map does not tell it to use a specific IfcId</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            // Each attribute is remapped through the same map as the entity id, so references
            // inside the copy point at the ids chosen in the target database.
            Entry<IfcId> relatingConstraint_1 = RelatingConstraint.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProperties_2 = RelatedProperties.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            // The import constructor registers the copy in the other database, so nothing further
            // is done with the instance.
            new IfcPropertyConstraintRelationship(other, id, relatingConstraint_1, relatedProperties_2, name_3, description_4);
        }

        /// <summary>Returns true if the items have similar data. Used to delete double items. If true is returned for two items, then a reference to item1 will replace references to item2</summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>Returns true if the items have similar content. Used to delete double items. If true is returned for two items, then references to item2 are removed from the database</summary>
        public override bool SameContent(IIfcBase item)
        {
            // RelatedProperties is compared as a set, so order in the file does not matter. For
            // example, (#3,#5) matches (#5,#3). The same set rule is used for the hash, so
            // entities that compare equal also hash equally.
            if (!(item is null) && item is IfcPropertyConstraintRelationship entity
                && RelatingConstraint == entity.RelatingConstraint
                && RelatedProperties.ContentEqualsExpressSet(entity.RelatedProperties)
                && Name == entity.Name
                && Description == entity.Description)
                return true;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> relatingConstraint_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProperties_2, Entry<IfcId> name_3, Entry<IfcId> description_4)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, relatingConstraint_1);
            // The related set is hashed as an unordered set to agree with ContentEqualsExpressSet
            // in SameContent.
            ImportExtensions.AddExpressSet(hash, relatedProperties_2);
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            // If the order or the kind of the Add calls changes, stored hashes and SameContent
            // must change to match. Otherwise Spawn will miss duplicates.
            return hash.Inverse;
        }

        /// <summary>Returns all IfcIds of entities that this entity can be treated as an add on to, meaning they have the same entity reference in an oftenly inverse valued attribute, for example IfcAlignment2dVerSegLine add on to IfcAlignment2dHorizontal</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity is an add-on to every property in its related set. DeepHash and
            // DeepEquals skip that set when called as an add-on.
            if (RelatedProperties.Data == DataEntry.Value && !(RelatedProperties.Value is null)) return RelatedProperties.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>Returns a hash where 2 entities that this entity can be treated as an add on to, meaning they have the same entity reference in an oftenly inverse valued attribute, for example IfcAlignment2dVerSegLine add on to IfcAlignment2dHorizontal</summary>
        /// <param name="addOns">A dictionary mapping all ifc ids to ifc base objects they are referred by, mapping only using attributes relevant for the deep hash and comparison</param>
        /// <param name="callAsAddOn">set to true when ifc id is referred by another entity as add on</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, RelatingConstraint, addOns);
            // When hashed as an add-on of one of its related properties, the set is left out.
            // Hashing back into the owner would recurse and would include the owner in its own
            // hash.
            if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(hash, Database, RelatedProperties, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            List<IfcId>? a = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId>? r) ? r : null;
            // The add-ons attached to this entity are hashed as an unordered set. Two entities
            // whose add-ons differ only in order therefore hash equally.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true)); // add IfcIds added on to this IfcId
            return hash.Inverse;
        }

        /// <summary>Returns true if entity / IfcBase has the same (deep) contents</summary>
        /// <param name="thisAddOns">A dictionary mapping all ifc ids to ifc base objects they are referred by, mapping only using attributes relevant for the deep hash and comparison, this objects ifc id is added in some cases.</param>
        /// <param name="item">item must also be a IIfcBase with the same typename</param>
        /// <param name="itemAddOns">A dictionary mapping all ifc ids to ifc base objects they are referred by, mapping only using attributes relevant for the deep hash and comparison.</param>
        /// <param name="callAsAddOn">set to true when ifc id is referred by another entity as add on</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (item is not IfcPropertyConstraintRelationship entity) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingConstraint, thisAddOns, entity.Database, entity.RelatingConstraint, itemAddOns)) return false;
            // The related set is skipped under the same condition as in DeepHash, so equal
            // entities always produce equal deep hashes.
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedProperties, thisAddOns, entity.Database, entity.RelatedProperties, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity.Database, entity.Description, itemAddOns)) return false;
            List<IfcId>? a = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? r) ? r : null;
            List<IfcId>? b = itemAddOns is not null && itemAddOns.TryGetValue(entity.IfcId, out List<IfcId>? i) ? i : null;
            // A missing entry in either dictionary gives a null list. Attached add-ons are then
            // compared as sets in the same way they are hashed.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, entity.Database, b, itemAddOns, true);
        }
    } // public sealed class IfcPropertyConstraintRelationship

} // namespace NotIfc.Ifc2x3
