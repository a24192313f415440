/*
 * Represents a section-properties record made of a section type and two profile references, each
 * held in an Entry that records whether a value is present. Instances come from three routes:
 * parsing a list of field strings, Spawn (which reuses a matching object when one exists), and
 * copying into another database. The content hash is computed before the base constructor runs and
 * depends only on the three entries. Deep copy spawns the referenced profiles in the target first,
 * so the hash and the match are computed over target ids. DeepHash and DeepEquals follow the
 * profile references and this object's add-on list instead of comparing raw ids.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NotIfc;
    using Obtevia;
    
    public sealed partial class IfcSectionProperties : IfcPreDefinedProperties
    {
        // Entries
        public readonly Entry<IfcSectionTypeEnum> SectionType;
        
        /// <summary>
        /// Reference to another object by id, and EndProfile works the same way; ReferencedIfcIds
        /// reports each one only when its Data is Value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> StartProfile;
        
        public readonly Entry<IfcId> EndProfile;
        
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSectionProperties;
        }
        
    
        /// <summary>
        /// Public constructor: computes the content hash, then registers the object through
        /// AddToDatabase with no duplicate check. The parser and AddCopyTo both rely on this
        /// automatic registration.
        /// </summary>
        public IfcSectionProperties(IfcDatabase database, IfcId id, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3) : this(database, id, sectionType_1, startProfile_2, endProfile_3, ComputeContentHash(sectionType_1, startProfile_2, endProfile_3)) { this.AddToDatabase(); }
        /// <summary>
        /// Private constructor does not register the object. This lets Spawn and SpawnDeepCopyTo
        /// build unregistered probes with a null database and IfcId.Null. It also lets them call
        /// AddToDatabase themselves once a new id is chosen.
        /// </summary>
        private IfcSectionProperties(IfcDatabase database, IfcId id, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3, uint contentHash) : base(database, id, contentHash)
        {
            this.SectionType = sectionType_1;
            this.StartProfile = startProfile_2;
            this.EndProfile = endProfile_3;
        }
        
        /// <summary>
        /// Returns an equal object when the database already holds one, otherwise creates and
        /// registers a new one. The hash is computed once and shared by the probe and the new
        /// object.
        /// </summary>
        public static IfcSectionProperties Spawn(IfcDatabase db, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3)
        {
            uint contentHash = ComputeContentHash(sectionType_1, startProfile_2, endProfile_3);
            // The probe only carries the fields and hash for ExistingIfcId to match against; it is
            // never added to any database.
            var existing = db.ExistingIfcId(new IfcSectionProperties(null, IfcId.Null, sectionType_1, startProfile_2, endProfile_3, contentHash));
            if (existing != null) {
                // With several matches the smallest id wins: for matches 12 and 7, object 7 is
                // returned.
                var id = new IfcId(existing.Select(x => x.Id).Min());
                return (IfcSectionProperties)db.GetObject(id);
            }
            // New ids are one above the current maximum: with MaxIfcId() returning 40, the object
            // gets 41.
            var obj = new IfcSectionProperties(db, new IfcId(db.MaxIfcId() + 1), sectionType_1, startProfile_2, endProfile_3, contentHash);
            obj.AddToDatabase();
            return obj;
        }
        
        /// <summary>
        /// Reads the three fields by position (0 section type, 1 start profile, 2 end profile).
        /// Each failed field is logged, replaced by a Null entry and clears result, and the
        /// remaining fields are still parsed.
        /// </summary>
        public static (bool, IfcBase) TrySectionPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string str;
            var result = true;
            // sectionType
            str = 0 < data.Count ? data[0] : "$";
            Entry<IfcSectionTypeEnum> f_1;
            if (!ImportIO.TryFromIfcString(str, out f_1)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<Ifc4.IfcSectionTypeEnum> from " + str);
                // The fallback entry is flagged Null, so the NULL enum stored with it is never
                // hashed or written.
                f_1 = new Entry<IfcSectionTypeEnum>(DataEntry.Null, IfcSectionTypeEnum.NULL);
            }
            // startProfile
            str = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> f_2;
            if (!ImportIO.TryFromIfcString(str, out f_2)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str);
                f_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // endProfile
            str = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> f_3;
            if (!ImportIO.TryFromIfcString(str, out f_3)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str);
                f_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is constructed, and therefore registered by the public constructor, even
            // when result is false.
            return (result, new IfcSectionProperties(database, id, f_1, f_2, f_3));
        }
        
        /// <summary>
        /// Writes the id, "= IFCSECTIONPROPERTIES(" and the three entries comma-separated, in the
        /// same order the parser reads them back.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSECTIONPROPERTIES(" + ImportIO.ToIfcString(this.SectionType) + "," + ImportIO.ToIfcString(this.StartProfile) + "," + ImportIO.ToIfcString(this.EndProfile) + ");";
        }
        
        /// <summary>
        /// Yields at most two ids, start profile first; SectionType is not a reference and is never
        /// yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            IfcId id;
            if (this.StartProfile.Data == DataEntry.Value) {
                id = this.StartProfile.Value;
                if (!id.IsNull) {
                    yield return this.StartProfile.Value;
                }
            }
            if (this.EndProfile.Data == DataEntry.Value) {
                id = this.EndProfile.Value;
                if (!id.IsNull) {
                    yield return this.EndProfile.Value;
                }
            }
        }
        
        /// <summary>
        /// Translates its own id and both profile ids through map and builds the copy in other,
        /// where the public constructor registers it. SectionType is copied unchanged, and no
        /// lookup for an existing equal object is made.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var startProfile = this.StartProfile.IfcIdCopy(map);
            var endProfile = this.EndProfile.IfcIdCopy(map);
            new IfcSectionProperties(other, id, this.SectionType, startProfile, endProfile);
        }
        
        /// <summary>
        /// map serves both as the result and as the visited set, so an object reached a second time
        /// through another reference is skipped.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Check that this item hasn't been copied to target already
            if (!map.ContainsKey(this.IfcId)) {
                // The profiles must be spawned first: their target ids feed the hash and the probe
                // below, so reversing the order would match against source ids.
                var startProfile = this.StartProfile.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var endProfile = this.EndProfile.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(this.SectionType, startProfile, endProfile);
                var existing = target.ExistingIfcId(new IfcSectionProperties(null, IfcId.Null, this.SectionType, startProfile, endProfile, contentHash));
                if (existing != null) {
                    // Candidates are tried in ascending id order, and the first deep-equal one is
                    // mapped; later matches are ignored.
                    foreach (var id in existing.OrderBy(x => x.Id)) {
                        var obj = (IfcSectionProperties)target.GetObject(id);
                        // callAsAddOn is false because this object is being compared as itself,
                        // not as a member of another object's add-on set.
                        if (this.DeepEquals(thisAddOns, obj, targetAddOns, false)) {
                            // We found existing object in target
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }
                // We didn't find existing object in target
                var object_1 = new IfcSectionProperties(target, new IfcId(target.MaxIfcId() + 1), this.SectionType, startProfile, endProfile, contentHash);
                object_1.AddToDatabase();
                map.Add(this.IfcId, object_1.IfcId);
                // Add-ons are carried over only for a newly created object, each hooked to its new
                // id. A match to an existing object takes its add-ons as already covered by
                // DeepEquals.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> adds) && adds != null) {
                    foreach (var a in adds.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, object_1.IfcId);
                    }
                }
            }
        }
        
        /// <summary>
        /// Does nothing, matching AddOnTo returning no hook ids for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        
        /// <summary>
        /// Compares the three entries with ==, so profiles count as equal only when they hold the
        /// same ids, not merely equivalent referenced content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcSectionProperties it) {
                if ((this.SectionType == it.SectionType) && (this.StartProfile == it.StartProfile) && (this.EndProfile == it.EndProfile)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// The Data flag byte is always added, but the enum byte only when Data is Value. Two Null
        /// section types therefore hash alike whatever fallback value they carry. Both profile
        /// entries go in whole, and the Inverse of the CRC is returned.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3)
        {
            var crc = new Crc32();
            crc.Add((byte)sectionType_1.Data);
            if (sectionType_1.Data == DataEntry.Value) {
                crc.Add((byte)sectionType_1.Value);
            }
            crc.Add(startProfile_2);
            crc.Add(endProfile_3);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Mirrors ComputeContentHash, except that profiles contribute the deep hash of what they
        /// reference in Database. The add-on set attached to this object also adds its deep hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add((byte)this.SectionType.Data);
            if (this.SectionType.Data == DataEntry.Value) {
                crc.Add((byte)this.SectionType.Value);
            }
            crc.AddDeepHash(this.Database, this.StartProfile, addOns);
            crc.AddDeepHash(this.Database, this.EndProfile, addOns);
            // No add-on map, or no entry for this id, passes null to DeepHashExpressSet.
            var addsForThis = (addOns != null && addOns.TryGetValue(this.IfcId, out var list)) ? list : null;
            crc.Add(this.Database.DeepHashExpressSet(addsForThis, addOns, callAsAddOn: true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Checks run from cheapest to most costly: type test, SectionType equality, deep
        /// comparison of each profile across the two databases, then the add-on sets. The first
        /// mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) {
                return false;
            }
            if (!(item is IfcSectionProperties obj)) {
                return false;
            }
            if (this.SectionType != obj.SectionType) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.StartProfile, thisAddOns, obj.Database, obj.StartProfile, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.EndProfile, thisAddOns, obj.Database, obj.EndProfile, itemAddOns)) {
                return false;
            }
            // Add-on lists are looked up in each side's own map by each side's own id, since the
            // two objects may live in different databases.
            var addsForThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list1)) ? list1 : null;
            var addsForItem = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var list2)) ? list2 : null;
            return this.Database.DeepEqualsExpressSet(addsForThis, thisAddOns, obj.Database, addsForItem, itemAddOns, callAsAddOn: true);
        }
    }
}
