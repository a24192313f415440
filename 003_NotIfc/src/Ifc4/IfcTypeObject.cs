/*
 * Models the IFC4 type object entity as an immutable record of optional attribute entries, where
 * each entry holds a database id or a null marker. Construction goes two ways: the public
 * constructor computes a content hash and registers the object in its database, while the
 * protected one only stores fields. Spawn, string import and the copy methods all feed that
 * constructor pair. The content hash, SameContent, DeepHash and DeepEquals all cover the same four
 * attributes (Name, Description, ApplicableOccurrence, HasPropertySets), leaving out GlobalId and
 * OwnerHistory. The deep-copy path relies on this to find an existing equivalent object in a
 * target database before it creates a new one.
 */
using Obtevia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcTypeObject : IfcObjectDefinition
    {
        public readonly Entry<IfcId> ApplicableOccurrence;
        public readonly Entry<ReadOnlyCollection<IfcId>> HasPropertySets;
        public override IfcClassId ClassId() { return IfcClassId.IfcTypeObject; } // CLASSID override

        /// <summary>
        /// Registers the new object with AddToDatabase, so building an instance through this
        /// constructor always adds it to the database it is given, including during import and
        /// AddCopyTo.
        /// </summary>
        public IfcTypeObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6,
                   ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering the object, and takes a precomputed hash.
        /// SpawnDeepCopyTo uses it for a probe object with a null database and IfcId.Null, and for
        /// a copy that is registered only afterwards.
        /// </summary>
        protected IfcTypeObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
                                uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            ApplicableOccurrence = applicableOccurrence_5;
            HasPropertySets = hasPropertySets_6;
        }

        /// <summary>
        /// Refuses a GlobalId the database already maps to an id. The new id is one past the
        /// current maximum, so with MaxIfcId() at 41 the object gets id 42.
        /// </summary>
        public static IfcTypeObject Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcTypeObject.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcTypeObject(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6);
        }

        /// <summary>
        /// Parses the five attributes from data[1] through data[5], and any index past the end of
        /// the list is read as "$". A field that fails to parse is logged, set to a null entry (an
        /// empty collection for HasPropertySets) and clears the returned flag. The object is still
        /// built and registered, so a partial import yields (false, object) and not an exception.
        /// </summary>
        public static (bool, IfcBase) TryTypeObjectFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var tryImport = true;
            string s;
            // OwnerHistory Entry<IfcId> 
            s = (1 < data.Count ? data[1] : "$"); Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { tryImport = false; Messages.Handle(Messages.Type.Error, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Name Entry<IfcId> 
            s = (2 < data.Count ? data[2] : "$"); Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(s, out name_3)) { tryImport = false; Messages.Handle(Messages.Type.Error, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Description Entry<IfcId> 
            s = (3 < data.Count ? data[3] : "$"); Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(s, out description_4)) { tryImport = false; Messages.Handle(Messages.Type.Error, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // ApplicableOccurrence Entry<IfcId> 
            s = (4 < data.Count ? data[4] : "$"); Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { tryImport = false; Messages.Handle(Messages.Type.Error, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // HasPropertySets Entry<ReadOnlyCollection<IfcId>> 
            s = (5 < data.Count ? data[5] : "$"); Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { tryImport = false; Messages.Handle(Messages.Type.Error, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (tryImport, new IfcTypeObject(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6));
        }

        public override string ToString() // TOSTRING override
        {
            // Name, Description and ApplicableOccurrence are written through SelectToIfcString
            // with the database, while OwnerHistory and HasPropertySets use plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCTYPEOBJECT("
                + /* GlobalId */ GlobalId.ToIfcString() + ","
                + /* OwnerHistory */ OwnerHistory.ToIfcString() + ","
                + /* Name */ Name.SelectToIfcString(Database) + ","
                + /* Description */ Description.SelectToIfcString(Database) + ","
                + /* ApplicableOccurrence */ ApplicableOccurrence.SelectToIfcString(Database) + ","
                + /* HasPropertySets */ HasPropertySets.ToIfcString() + ");";
        }

        /// <summary>
        /// Yields the base class ids first, then ApplicableOccurrence and each member of
        /// HasPropertySets, skipping null ids, unset entries and a null collection.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (ApplicableOccurrence.Data == DataEntry.Value)
            {
                var id = ApplicableOccurrence.Value;
                if (!id.IsNull)
                    yield return ApplicableOccurrence.Value;
            }
            if (HasPropertySets.Data == DataEntry.Value && HasPropertySets.Value != null)
                foreach (var id in HasPropertySets.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Translates this object's id and every referenced id through map. It then builds the copy
        /// with the public constructor, which registers it in the other database under the same
        /// GlobalId.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var newIfcTypeObject = new IfcTypeObject(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6);
        }

        /// <summary>
        /// Does nothing if this id is already mapped. Otherwise it spawns every referenced entity
        /// into the target first, so the copy can point at target ids. It keeps the GlobalId unless
        /// the target already uses it, in which case it draws a fresh one. Candidates are looked up
        /// by content hash and checked with DeepEquals in ascending id order, and the first match
        /// is reused through the map without creating anything. When nothing matches, it registers
        /// a copy at MaxIfcId()+1 and maps it before spawning this object's add-ons onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var globalId_1 = target.GetIfcIdForGuid(GlobalId) is null ? GlobalId : target.SpawnGuid();
                var hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6);
                var found = target.ExistingIfcId(new IfcTypeObject(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, hash));
                if (found != null)
                    foreach (var db in found.OrderBy(x => x.Id))
                    {
                        var og = (IfcTypeObject)target.GetObject(db);
                        if (DeepEquals(thisAddOns, og, targetAddOns, false))
                        {
                            map.Add(IfcId, db);
                            return;
                        }
                    }
                var copy = new IfcTypeObject(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, hash);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOn))
                    if (addOn != null)
                        foreach (var id in addOn.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
                            id.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        /// <summary>
        /// Left empty, and AddOnTo returns no ids, so this type is never itself spawned as an
        /// add-on of another object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Adds equality of GlobalId and OwnerHistory on top of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is null)
                return false;
            return (item is IfcTypeObject t) 
                && GlobalId == t.GlobalId
                && OwnerHistory == t.OwnerHistory
                && SameContent(t);
        }

        /// <summary>
        /// The class id check makes a subclass instance that reports a different ClassId unequal,
        /// even with identical fields. HasPropertySets is compared as an EXPRESS set through
        /// ContentEqualsExpressSet rather than with ==.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item is null)
                return false;
            return (item is IfcTypeObject t)
                && IfcClassId.IfcTypeObject == t.ClassId() // CLASSID check
                && Name == t.Name && Description == t.Description && ApplicableOccurrence == t.ApplicableOccurrence
                && HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets);
        }

        /// <summary>
        /// Hashes exactly the attributes that SameContent compares, so objects that differ only in
        /// GlobalId or OwnerHistory share a hash. The result is the Inverse property of the
        /// accumulated Crc32.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the referenced entities through the database to hash their content and not just
        /// their ids. It also folds in the hash of this object's add-on list from addOns, which is
        /// null when the dictionary is null or has no key for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var add) ? add : null;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares the referenced attributes deeply across the two objects' databases, stopping at
        /// the first mismatch. It then compares the two add-on lists as sets, using a null list for
        /// either side when its dictionary is null or lacks the object's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null || !(item is IfcTypeObject o) || IfcClassId.IfcTypeObject != o.ClassId()) // CLASSID check
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns))
                return false;
            var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ad1) ? ad1 : null;
            var thisAddOn2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var ad2) ? ad2 : null;
            return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, o.Database, thisAddOn2, itemAddOns, true);
        }

        // INVERSE ATTRIBUTES

        /// <summary>
        /// Inverse set of all objects of type IfcRelDefinesByType which hold a reference in the RelatingType attribute to this entity.
        /// </summary>
        public IEnumerable<IfcRelDefinesByType> Types
        {
            // Scans every IfcRelDefinesByType in the database on each enumeration, keeping those
            // whose RelatingType is set and equals this id. The result is not cached.
            get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType).Select(x => (IfcRelDefinesByType)x).Where(x => x.RelatingType.Data == DataEntry.Value && x.RelatingType.Value == IfcId); }
        }
    }
}
