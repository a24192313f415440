using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Exists If:
    /// 2018-08-20 IFC4 CHANGE Dropped entities IfcSectionReinforcementProperties and IfcStructuralSectionReinforcementProperties, all attributes migrated to IfcReinforcementDefinitionProperties.
    /// A complete set of product properties defining a reinforcing element
    /// </summary>
    public sealed class IfcReinforcementDefinitionProperties : IfcPreDefinedPropertySet
    {
        /// <summary>
        /// 2018-08-20 IFC4 CHANGE Attribute DefinitionType has been added.
        /// Identifier of the type of reinforcement defined by the properties in this set.
        /// Enumeration defined by IfcReinforcingBarRoleEnum@IfcReinforcingBarRoleEnum
        /// </summary>
        public readonly Entry<IfcId> DefinitionType;
        /// <summary>
        /// Section definition to describe the profiles and alignment of the reinforcement in the element
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> ReinforcementSectionDefinitions;

        /// <summary>
        /// 2018-08-20 IFC4 CHANGE Attribute DefinitionType has been added.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcReinforcementDefinitionProperties;
        }

        /// <summary>
        /// Only name, description, definition type and section definitions are hashed. The global
        /// id and owner history are left out, so sets that differ only in those still count as
        /// duplicates by content.
        /// </summary>
        public IfcReinforcementDefinitionProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6, ComputeContentHash(name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private constructor that skips registration. Spawn-time lookups use it to build
        /// unregistered probe objects.
        /// </summary>
        private IfcReinforcementDefinitionProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            DefinitionType = definitionType_5;
            ReinforcementSectionDefinitions = reinforcementSectionDefinitions_6;
        }

        /// <summary>
        /// Spawns a new IfcReinforcementDefinitionProperties into the database. Make sure an equal does not exist before calling this.
        /// </summary>
        public static IfcReinforcementDefinitionProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6)
        {
            // Global ids must be unique in a database, so spawning with a guid already in use
            // throws instead of creating a second entry.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcReinforcementDefinitionProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // Unlike the bar properties Spawn, this does not look for an object with equal
            // content. The public constructor registers the result.
            return new IfcReinforcementDefinitionProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6);
        }

        /// <summary>
        /// Tries to create an IfcReinforcementDefinitionProperties from the given ifc strings. should not set any fields in IfcBase, values were read from corrupt data
        /// </summary>
        public static (bool, IfcBase) TryReinforcementDefinitionPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string temp;
            bool isOk = true;
            // Index 0 holds the global id, which the caller has already parsed and passed in as
            // globalId_1, so reading starts at index 1.
            temp = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerhistory2;
            if (!ImportIO.TryFromIfcString(temp, out ownerhistory2))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
                ownerhistory2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name3;
            if (!ImportIO.TryFromIfcString(temp, out name3))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
                name3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description4;
            if (!ImportIO.TryFromIfcString(temp, out description4))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
                description4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> definitiontype5;
            if (!ImportIO.TryFromIfcString(temp, out definitiontype5))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
                definitiontype5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = (5 < data.Count) ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> reinforcementsectiondefinitions6;
            if (!ImportIO.TryFromIfcString(temp, out reinforcementsectiondefinitions6))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp);
                // A failed list parse falls back to an unset entry with an empty collection, not a
                // null one, so later enumeration does not hit a null.
                reinforcementsectiondefinitions6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (isOk, new IfcReinforcementDefinitionProperties(database, id, globalId_1, ownerhistory2, name3, description4, definitiontype5, reinforcementsectiondefinitions6));
        }

        /// <summary>
        /// Creates an Ifc string from this object. The string can be parsed into an Ifc object.
        /// </summary>
        public override string ToString()
        {
            // The attribute order must match the parse order, with the global id first. Name,
            // Description and DefinitionType go through SelectToIfcString because they may point
            // to select-type items held in the database.
            return this.IfcId.ToIfcString() + "= IFCREINFORCEMENTDEFINITIONPROPERTIES(" +
            global::ImportIO.ToIfcString(GlobalId) + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            DefinitionType.SelectToIfcString(Database) + "," +
            ReinforcementSectionDefinitions.ToIfcString() + ");";
        }

        /// <summary>
        /// Enumerates all IfcIds referenced by this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // References from the base set, such as owner history, come first, and then the
            // attributes of this class.
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (DefinitionType.Data == DataEntry.Value)
            {
                IfcId id = DefinitionType.Value;
                if (!id.IsNull)
                {
                    yield return DefinitionType.Value;
                }
            }
            // Null ids inside the section list are skipped, so an empty or partly null list yields
            // only real references.
            if (ReinforcementSectionDefinitions.Data == DataEntry.Value && ReinforcementSectionDefinitions.Value != null)
            {
                foreach (IfcId id in ReinforcementSectionDefinitions.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
            yield break;
        }

        /// <summary>
        /// Replaces all IfcIds referenced by this object with the new IfcIds from the map, then adds the object into the 'other' database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId thisidcopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerhistorycopy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> namecopy = Name.IfcIdCopy(map);
            Entry<IfcId> descriptioncopy = Description.IfcIdCopy(map);
            Entry<IfcId> definitiontypecopy = DefinitionType.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> reinforcementsectiondefinitionscopy = ReinforcementSectionDefinitions.IfcIdCopy(map);
            // The global id is reused unchanged, so copying into a database that already holds it
            // depends on how the constructor handles duplicate guids.
            new IfcReinforcementDefinitionProperties(other, thisidcopy, GlobalId, ownerhistorycopy, namecopy, descriptioncopy, definitiontypecopy, reinforcementsectiondefinitionscopy);
        }

        /// <summary>
        /// Creates an object with the same content in the target database, and requieres it to be up and running already.
        /// If one already exists, it is mapped instead of created.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Every reference is copied before hashing, so the duplicate lookup compares
                // target-side ids.
                Entry<IfcId> ownerhistorycopy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> namecopy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> descriptioncopy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> definitiontypecopy = DefinitionType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> reinforcementsectiondefinitionscopy = ReinforcementSectionDefinitions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // When the target already holds this global id, a fresh guid is made, so the copy
                // never clashes with an existing set's guid.
                QGuid thisguid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint thisHash = ComputeContentHash(namecopy, descriptioncopy, definitiontypecopy, reinforcementsectiondefinitionscopy);
                IEnumerable<IfcId> existings = target.ExistingIfcId(new IfcReinforcementDefinitionProperties(null, IfcId.Null, thisguid, ownerhistorycopy, namecopy, descriptioncopy, definitiontypecopy, reinforcementsectiondefinitionscopy, thisHash));
                if (existings != null) { foreach (IfcId x in existings.OrderBy(x => x.Id))
                    {
                        IfcReinforcementDefinitionProperties existing = (IfcReinforcementDefinitionProperties)target.GetObject(x);
                        // Candidates with matching hashes are confirmed by a deep comparison in
                        // ascending id order. The first equal object is reused, so its guid may
                        // differ from the source's.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(IfcId, x);
                            return;
                        }
                    }
                }
                IfcReinforcementDefinitionProperties spawn = new IfcReinforcementDefinitionProperties(target, new IfcId(target.MaxIfcId() + 1), thisguid, ownerhistorycopy, namecopy, descriptioncopy, definitiontypecopy, reinforcementsectiondefinitionscopy, thisHash);
                spawn.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that refer back
                // to this object resolve it through the map.
                map.Add(IfcId, spawn.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
                {
                    if (addOnIds != null) { 
                        foreach (IfcBase db in addOnIds.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
                        {
                            db.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an object with the same content in the target database, and requieres it to be up and running already.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Compares content and unique identifiers of two IfcBase objects. Shallow compare.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcReinforcementDefinitionProperties other = item as IfcReinforcementDefinitionProperties;
                // Same data also requires the same global id and owner history, which SameContent
                // ignores.
                if (other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                {
                    return SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares content of two IfcBase objects. Shallow compare.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcReinforcementDefinitionProperties other = item as IfcReinforcementDefinitionProperties;
                if (other != null)
                {
                    return Name == other.Name &&
                    Description == other.Description &&
                    DefinitionType == other.DefinitionType &&
                    ReinforcementSectionDefinitions.ContentEquals(other.ReinforcementSectionDefinitions);
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(definitionType_5);
            crc.Add(reinforcementSectionDefinitions_6);
            return crc.Inverse;
        }

        /// <summary>
        /// The base class of this class cannot have addons.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// If callAsAddOn is true, cache will not be invalidated, call as add on when deep hashin parents.
        /// If callAsAddOn is false, cache might be invalidated and updated.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, DefinitionType, addOns);
            // Every reference, the section list included, is hashed by target content rather than
            // by id, so the result does not depend on the database.
            crc.AddDeepHash(Database, ReinforcementSectionDefinitions, addOns);
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao) ? ao : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Complete check of two objects. Checks the entire object tree recursively to see if the contents of two objects are the same.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            IfcReinforcementDefinitionProperties other = item as IfcReinforcementDefinitionProperties;
            if (other == null)
            {
                return false;
            }
            // Each reference is compared by following it in its own database, so ids from
            // different databases are never compared directly.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, DefinitionType, thisAddOns, other.Database, other.DefinitionType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ReinforcementSectionDefinitions, thisAddOns, other.Database, other.ReinforcementSectionDefinitions, itemAddOns))
            {
                return false;
            }
            // Each add-on list is looked up in its own map under its own id, since the two objects
            // may live in different databases.
            List<IfcId> thisaddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
            List<IfcId> itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> x2) ? x2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisaddOns, thisAddOns, other.Database, itemAddOns2, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
