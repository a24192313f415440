/*
 * Models an IFC complex property: a name, a description, a usage name and a set of property
 * references, each held as an Entry. There are two ways to build it. Spawn and SpawnDeepCopyTo
 * compute a CRC content hash and probe the target database with a detached instance, then reuse an
 * existing match or register a new object at MaxIfcId()+1. The string parser reads positional
 * fields, logs a warning for any it cannot parse and substitutes a null entry. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all read HasProperties through the ExpressSet helper
 * variants rather than the plain ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcComplexProperty : IfcProperty
    {
        /// <summary>
        /// Compared with == in SameContent and remapped through the id map when copied.
        /// ReferencedIfcIds reports it only when it holds a non-null id.
        /// </summary>
        public readonly Entry<IfcId> UsageName;
        /// <summary>
        /// A collection of ids, hashed and compared through the ExpressSet helpers. A parse failure
        /// stores an empty collection, not null.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> HasProperties;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcComplexProperty;
        }

        /// <summary>
        /// Computes the content hash from the four entries and registers the object with
        /// AddToDatabase. The parser and AddCopyTo rely on this, so any object built through this
        /// constructor is already in the given database.
        /// </summary>
        public IfcComplexProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4)
            : this(database, id, name_1, description_2, usageName_3, hasProperties_4, ComputeContentHash(name_1, description_2, usageName_3, hasProperties_4))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// Assigns fields only and never registers the object. This lets Spawn and SpawnDeepCopyTo
        /// build throwaway probe instances and add real ones explicitly.
        /// </summary>
        private IfcComplexProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4, uint contentHash)
            : base(database, id, name_1, description_2, contentHash)
        {

            UsageName = usageName_3;

            HasProperties = hasProperties_4;

        }

        /// <summary>
        /// Returns an existing content-equal object when the database has one, otherwise creates
        /// and registers a new one.
        /// </summary>
        public static IfcComplexProperty Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4)
        {

            uint contentHash = ComputeContentHash(name_1, description_2, usageName_3, hasProperties_4);

            // The probe has a null database and IfcId.Null. It only carries the fields and
            // precomputed hash into ExistingIfcId and is never added to any database.
            var myFinds = db.ExistingIfcId(new IfcComplexProperty(null, IfcId.Null, name_1, description_2, usageName_3, hasProperties_4, contentHash));
            if (myFinds != null)
            {
                // When several ids match, the smallest numeric Id wins: matches #12 and #7 return
                // object #7.
                return (IfcComplexProperty)db.GetObject(new IfcId(myFinds.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum: if MaxIfcId() is 40, the object gets
            // #41.
            var result = new IfcComplexProperty(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, usageName_3, hasProperties_4, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Builds an object from positional strings. It returns success false if any field failed
        /// to parse, but still constructs and registers the object.
        /// </summary>
        public static (bool Success, IfcBase Result) TryComplexPropertyFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string q;
            bool success = true;

            // A list shorter than four entries is read as if the missing positions held "$", the
            // STEP unset marker.
            q = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> name_1;
            if (!ImportIO.TryFromIfcString(q, out name_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexProperty " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> description_2;
            if (!ImportIO.TryFromIfcString(q, out description_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexProperty " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> usageName_3;
            if (!ImportIO.TryFromIfcString(q, out usageName_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexProperty " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                usageName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 3 ? data[3] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasProperties_4;
            if (!ImportIO.TryFromIfcString(q, out hasProperties_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexProperty " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + q);
                // The fallback uses the shared empty collection, so later readers of Value see a
                // collection rather than null.
                hasProperties_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (success, new IfcComplexProperty(database, id, name_1, description_2, usageName_3, hasProperties_4));
        }

        public override string ToString()
        {
            // Emits a STEP data line such as "#5= IFCCOMPLEXPROPERTY(...);". The Entry<IfcId>
            // fields go through SelectToIfcString with the database, while the id list uses plain
            // ToIfcString.
            return IfcId.ToIfcString() + "= IFCCOMPLEXPROPERTY(" +
               "" + Name.SelectToIfcString(Database) + "," +
              "" + Description.SelectToIfcString(Database) + "," +
              "" + UsageName.SelectToIfcString(Database) + "," +
              "" + HasProperties.ToIfcString() + ");";
        }

        /// <summary>
        /// Yields the base class ids first, then UsageName, then every non-null id in
        /// HasProperties. Entries whose Data is not Value contribute nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {

            foreach (var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
            if (UsageName.Data == DataEntry.Value)
            {
                if (!UsageName.Value.IsNull)
                {
                    yield return UsageName.Value;
                }
            }
            if (HasProperties.Data == DataEntry.Value)
            {
                if (HasProperties.Value != null)
                {
                    foreach (var x in HasProperties.Value.Where(id => !id.IsNull))
                    {
                        yield return x;
                    }
                }
            }
        }

        /// <summary>
        /// Remaps its own id and every reference through map. The public constructor registers the
        /// copy in other, so no explicit AddToDatabase is needed.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.IfcIdCopy(map);

            Entry<IfcId> newName_1 = Name.IfcIdCopy(map);

            Entry<IfcId> newDescription_2 = Description.IfcIdCopy(map);

            Entry<IfcId> newUsageName_3 = UsageName.IfcIdCopy(map);

            Entry<ReadOnlyCollection<IfcId>> newHasProperties_4 = HasProperties.IfcIdCopy(map);

            new IfcComplexProperty(other, newId, newName_1, newDescription_2, newUsageName_3, newHasProperties_4);
        }

        /// <summary>
        /// Map doubles as a visited set: if this id is already mapped, the call does nothing. This
        /// stops repeated or cyclic visits from creating duplicates.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            { //first SpawnDeepCopyTo

                // Referenced objects are spawned into the target first, so the new entries hold
                // target ids before the hash and the duplicate probe are computed.
                Entry<IfcId> newName_1 = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newDescription_2 = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newUsageName_3 = UsageName.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> newHasProperties_4 = HasProperties.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = IfcComplexProperty.ComputeContentHash(newName_1, newDescription_2, newUsageName_3, newHasProperties_4);
                var myFinds = target.ExistingIfcId(new IfcComplexProperty(null, IfcId.Null, newName_1, newDescription_2, newUsageName_3, newHasProperties_4, contentHash));
                if (myFinds != null)
                {
                    // Candidates are tried in ascending Id order. The first one that is
                    // deep-equal, including add-ons, is reused, and no new object or add-on copies
                    // are made.
                    foreach (IfcId id in myFinds.OrderBy(x => x.Id))
                    {
                        IfcComplexProperty existing = (IfcComplexProperty)target.GetObject(id);
                        if (this.DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }
                IfcComplexProperty newComplexProperty = new IfcComplexProperty(target, new IfcId(target.MaxIfcId() + 1), newName_1, newDescription_2, newUsageName_3, newHasProperties_4, contentHash);
                newComplexProperty.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so their SpawnAddOnTo calls
                // can resolve this object through map.
                map.Add(this.IfcId, newComplexProperty.IfcId);
                //spawn add-on copies (if any).
                List<IfcId> ids;
                // Add-ons listed for this id in the source are re-created against the new object's
                // id as hook. Ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out ids))
                {
                    if (ids != null)
                    {
                        foreach (IfcBase x in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newComplexProperty.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, because this class hooks onto nothing as an add-on, matching the empty
        /// AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        /// <summary>
        /// This class has no identity fields beyond its content, so data equality is the same as
        /// content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the four fields only. Ids, the database and add-ons play no part.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            var other = item as IfcComplexProperty;
            if (other == null)
            {
                return false;
            }
            return Name == other.Name &&
                Description == other.Description &&
                UsageName == other.UsageName &&
                HasProperties.ContentEqualsExpressSet(other.HasProperties);
        }
        /// <summary>
        /// Spawn and SpawnDeepCopyTo give their probes a hash from this same routine. Changing the
        /// order or set of fields here changes every hash it produces.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_1);
            crc.Add(description_2);
            crc.Add(usageName_3);
            crc.AddExpressSet(hasProperties_4);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, this hashes the referenced objects themselves through the
        /// database, then folds in a hash of this object's add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, UsageName, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasProperties, addOns);
            // The list is null when addOns is null or has no entry for this id.
            List<IfcId> ao = (addOns != null && addOns.TryGetValue(this.IfcId, out ao)) ? ao : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ao, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the fields in order and returns false at the first difference. Only then are the
        /// two objects' add-on lists compared, each resolved in its own database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var other = item as IfcComplexProperty;
            if (other == null)
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, UsageName, thisAddOns, other.Database, other.UsageName, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasProperties, thisAddOns, other.Database, other.HasProperties, itemAddOns))
            {
                return false;
            }
            List<IfcId> thisAo = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisAo)) ? thisAo : null;
            List<IfcId> otherAo = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherAo)) ? otherAo : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAo, thisAddOns, other.Database, otherAo, itemAddOns, true);
        }
    }
}
