using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>Entity IfcPropertyDependencyRelationship</summary>
    public sealed class  IfcPropertyDependencyRelationship : IfcBase
    {
        /// <summary>Attribute DependingProperty, EXPRESS definition: DependingProperty : IfcProperty;</summary>
        public readonly Entry<IfcId> DependingProperty;
        /// <summary>Attribute DependantProperty, EXPRESS definition: DependantProperty : IfcProperty;</summary>
        public readonly Entry<IfcId> DependantProperty;
        /// <summary>Attribute Name, EXPRESS definition: Name : OPTIONAL IfcLabel;</summary>
        public readonly Entry<IfcId> Name;
        /// <summary>Attribute Description, EXPRESS definition: Description : OPTIONAL IfcText;</summary>
        public readonly Entry<IfcId> Description;
        /// <summary>Attribute Expression, EXPRESS definition: Expression : OPTIONAL IfcText;</summary>
        public readonly Entry<IfcId> Expression;

        /// <summary>Common ClassId method for all Ifc objects</summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcPropertyDependencyRelationship; }

        /// <summary>Constructor for database import</summary>
        public IfcPropertyDependencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> dependingProperty_1, Entry<IfcId> dependantProperty_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> expression_5)
        : this(database, id, dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5, ComputeContentHash(dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5))
        {
            // Import and copy paths go through this constructor, so the entity always registers
            // itself under the given id, with its content hash already computed.
            AddToDatabase();
        }

        /// <summary>Most basic Constructor, usually private, check if database already has a similar object before calling</summary>
        private IfcPropertyDependencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> dependingProperty_1, Entry<IfcId> dependantProperty_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> expression_5, uint contentHash)
        : base(database, id, contentHash)
        {
            DependingProperty = dependingProperty_1;
            DependantProperty = dependantProperty_2;
            Name = name_3;
            Description = description_4;
            Expression = expression_5;
        }

        /// <summary>Creates a new IfcPropertyDependencyRelationship add it to the database. If there already is a IfcPropertyDependencyRelationship with similar data in the database, no new IfcPropertyDependencyRelationship will be created in the database, rather a reference to the existing one will be returned.</summary>
        public static IfcPropertyDependencyRelationship Spawn(IfcDatabase db, Entry<IfcId> dependingProperty_1, Entry<IfcId> dependantProperty_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> expression_5)
        {
            uint contentHash = ComputeContentHash(dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5);
            // This probe entity has no database and a null id and is never added. It exists only
            // so the database can find a stored entity with the same content.
            IEnumerable<IfcId>? ids = db.ExistingIfcId(new IfcPropertyDependencyRelationship(null, NotIfc.IfcId.Null, dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5, contentHash));
            // When several stored entities match, the smallest id is returned, so repeated calls
            // with the same data resolve to the same entity.
            if (ids != null) return (IfcPropertyDependencyRelationship)db.GetObject(new NotIfc.IfcId(ids.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, so it never collides. For example, a
            // maximum of 41 gives 42.
            IfcPropertyDependencyRelationship item = new IfcPropertyDependencyRelationship(db, new IfcId(db.MaxIfcId() + 1), dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5, contentHash);
            // The private constructor does not register the entity, so Spawn must add it
            // explicitly.
            item.AddToDatabase();
            return item;
        }

        /// <summary>Parse IfcPropertyDependencyRelationship from IFC string list containing the data of a Part 21 file</summary>
        public static (bool, IfcBase) TryPropertyDependencyRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, List<string> data)
        {
            bool ok = true;
            string s;
            // A missing trailing field is read as "$", so short records parse as unset entries
            // without raising an error.
            s = 0 < data.Count ? data[0] : "$";
            // A field that fails to parse becomes a Null entry and ok is set to false. The entity
            // is still built and registered, so the caller decides what to do with the failure.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> dependingProperty_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); dependingProperty_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> dependantProperty_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); dependantProperty_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> expression_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); expression_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            return (ok, new IfcPropertyDependencyRelationship(database, id, dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5));
        }

        /// <summary>Formating the data of this IfcPropertyDependencyRelationship for use in a Part 21 file</summary>
        public override string ToString()
        {
            // The two property references are written directly. The optional text attributes go
            // through SelectToIfcString with the database. The order must match the parse order.
            return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYDEPENDENCYRELATIONSHIP(" + DependingProperty.ToIfcString() + "," + DependantProperty.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(Expression, Database) + ");";
        }

        /// <summary>Produces IfcIds of IfcBase referenced by this IfcBase</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (DependingProperty.Data == DataEntry.Value) { IfcId id = DependingProperty.Value; if (!id.IsNull) yield return DependingProperty.Value; }
            if (DependantProperty.Data == DataEntry.Value) { IfcId id = DependantProperty.Value; if (!id.IsNull) yield return DependantProperty.Value; }
            if (Name.Data == DataEntry.Value) { IfcId id = Name.Value; if (!id.IsNull) yield return Name.Value; }
            if (Description.Data == DataEntry.Value) { IfcId id = Description.Value; if (!id.IsNull) yield return Description.Value; }
            if (Expression.Data == DataEntry.Value) { IfcId id = Expression.Value; if (!id.IsNull) yield return Expression.Value; }
        }

        /// <summary>Create a copy of this IfcPropertyDependencyRelationship in a different IfcDatabase, use a dictionary to input which IfcIds should be replaced by other IfcIds. The copy will get new free Ids if the map does not tell it to use a specific IfcId</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> dependingProperty_1 = DependingProperty.IfcIdCopy(map);
            Entry<IfcId> dependantProperty_2 = DependantProperty.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> expression_5 = Expression.IfcIdCopy(map);
            // The import constructor registers the copy in the other database.
            new IfcPropertyDependencyRelationship(other, id, dependingProperty_1, dependantProperty_2, name_3, description_4, expression_5);
        }

        /// <summary>Returns true if the items have similar data. Used to delete double items. If true is returned for two items, then a reference to item1 will replace references to item2</summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>Returns true if the items have similar content. Used to delete double items. If true is returned for two items, then references to item2 are removed from the database</summary>
        public override bool SameContent(IIfcBase item)
        {
            // All five attributes are compared by equality, and the order between the two
            // properties matters. Swapping depending and dependant gives a different entity.
            if (!(item is null) && item is IfcPropertyDependencyRelationship entity
                && DependingProperty == entity.DependingProperty
                && DependantProperty == entity.DependantProperty
                && Name == entity.Name
                && Description == entity.Description
                && Expression == entity.Expression)
                return true;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> dependingProperty_1, Entry<IfcId> dependantProperty_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> expression_5)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, dependingProperty_1);
            ImportIO.Add(hash, dependantProperty_2);
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            // If the order or the kind of these Add calls changes, stored hashes and SameContent
            // must change to match. Otherwise Spawn will miss duplicates.
            ImportIO.Add(hash, expression_5);
            return hash.Inverse;
        }

        /// <summary>Returns all IfcIds of entities that this entity can be treated as an add on to, meaning they have the same entity reference in an oftenly inverse valued attribute, for example IfcAlignment2dVerSegLine add on to IfcAlignment2dHorizontal</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Only the dependant property is treated as the owner of this relationship. A null or
            // unset dependant property gives no owner.
            if (DependantProperty.Data == DataEntry.Value && !DependantProperty.Value.IsNull) return new IfcId[] { DependantProperty.Value };
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>Returns a hash where 2 entities that this entity can be treated as an add on to, meaning they have the same entity reference in an oftenly inverse valued attribute, for example IfcAlignment2dVerSegLine add on to IfcAlignment2dHorizontal</summary>
        /// <param name="addOns">A dictionary mapping all ifc ids to ifc base objects they are referred by, mapping only using attributes relevant for the deep hash and comparison</param>
        /// <param name="callAsAddOn">set to true when ifc id is referred by another entity as add on</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, DependingProperty, addOns);
            // When hashed as an add-on of its dependant property, that property is left out to
            // avoid recursing back into the owner. The depending property is still hashed.
            if (!callAsAddOn) ImportDeepComparison.AddDeepHash(hash, Database, DependantProperty, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Expression, addOns);
            List<IfcId>? a = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId>? r) ? r : null;
            // The add-ons attached to this entity are hashed as an unordered set.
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
            if (item is not IfcPropertyDependencyRelationship entity) return false;
            if (!ImportDeepComparison.DeepEquals(Database, DependingProperty, thisAddOns, entity.Database, entity.DependingProperty, itemAddOns)) return false;
            // The dependant property is skipped under the same condition as in DeepHash, so equal
            // entities always produce equal deep hashes.
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, DependantProperty, thisAddOns, entity.Database, entity.DependantProperty, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity.Database, entity.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Expression, thisAddOns, entity.Database, entity.Expression, itemAddOns)) return false;
            List<IfcId>? a = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? r) ? r : null;
            List<IfcId>? b = itemAddOns is not null && itemAddOns.TryGetValue(entity.IfcId, out List<IfcId>? i) ? i : null;
            // A missing entry in either dictionary gives a null list. Attached add-ons are then
            // compared as sets in the same way they are hashed.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, entity.Database, b, itemAddOns, true);
        }
    } // public sealed class IfcPropertyDependencyRelationship

} // namespace NotIfc.Ifc2x3
