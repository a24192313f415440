/*
 * Represents a section reinforcement record: three numeric positions, a bar role, one section
 * definition reference, and a list of cross-section reinforcement references. Objects are parsed
 * from positional field strings, spawned with reuse of an existing match, or copied into another
 * database. Each construction computes a CRC over the six entries and hands it to the base before
 * any lookup. The single reference and the list are resolved through the copy map or spawned in
 * the target before hashing. Deep hashing and comparison then follow those references, plus this
 * object's add-on list, across databases.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using NotIfc;
    using Obtevia;
    
    public sealed partial class IfcSectionReinforcementProperties : IfcPreDefinedProperties
    {
        // Entries
        public readonly Entry<double> LongitudinalStartPosition;
        
        /// <summary>
        /// LongitudinalStartPosition, this field and TransversePosition are numeric entries. They
        /// are hashed whole and compared with the Entry operators, never followed as references.
        /// </summary>
        public readonly Entry<double> LongitudinalEndPosition;
        
        public readonly Entry<double> TransversePosition;
        
        public readonly Entry<IfcReinforcingBarRoleEnum> ReinforcementRole;
        
        /// <summary>
        /// The only single-object reference; ReferencedIfcIds yields it only when Data is Value and
        /// the id is not null.
        /// </summary>
        public readonly Entry<IfcId> SectionDefinition;
        
        /// <summary>
        /// A list of references handled as an Express set by hashing, SameContent and DeepEquals,
        /// rather than with plain ==.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> CrossSectionReinforcementDefinitions;
        
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSectionReinforcementProperties;
        }
        
    
        /// <summary>
        /// Public constructor: computes the hash from all six entries and registers the object at
        /// once through AddToDatabase, without checking for an equal existing object.
        /// </summary>
        public IfcSectionReinforcementProperties(IfcDatabase database, IfcId id, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6) : this(database, id, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, ComputeContentHash(longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6)) { this.AddToDatabase(); }
        /// <summary>
        /// Private constructor: stores the entries without registering, so it can build probes with
        /// a null database, or objects whose registration the caller does itself.
        /// </summary>
        private IfcSectionReinforcementProperties(IfcDatabase database, IfcId id, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6, uint contentHash) : base(database, id, contentHash)
        {
            this.LongitudinalStartPosition = longitudinalStartPosition_1;
            this.LongitudinalEndPosition = longitudinalEndPosition_2;
            this.TransversePosition = transversePosition_3;
            this.ReinforcementRole = reinforcementRole_4;
            this.SectionDefinition = sectionDefinition_5;
            this.CrossSectionReinforcementDefinitions = crossSectionReinforcementDefinitions_6;
        }
        
        /// <summary>
        /// Returns the matching object with the smallest id if ExistingIfcId reports any, otherwise
        /// registers a new one.
        /// </summary>
        public static IfcSectionReinforcementProperties Spawn(IfcDatabase db, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6)
        {
            uint contentHash = ComputeContentHash(longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6);
            // The probe has a null database and IfcId.Null and is discarded after the lookup.
            var existing = db.ExistingIfcId(new IfcSectionReinforcementProperties(null, IfcId.Null, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, contentHash));
            if (existing != null) {
                // For matching ids 30 and 18, the object with id 18 is returned.
                var id = new IfcId(existing.Select(x => x.Id).Min());
                return (IfcSectionReinforcementProperties)db.GetObject(id);
            }
            // The new id is one above the current maximum: with MaxIfcId() at 99 it becomes 100.
            var obj = new IfcSectionReinforcementProperties(db, new IfcId(db.MaxIfcId() + 1), longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, contentHash);
            obj.AddToDatabase();
            return obj;
        }
        
        /// <summary>
        /// Reads six positional fields in declaration order. A missing position is read as "$". A
        /// field that fails to parse is logged with this object's id, replaced by a Null entry, and
        /// clears result, and parsing continues with the next field.
        /// </summary>
        public static (bool, IfcBase) TrySectionReinforcementPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string str;
            var result = true;
            // longitudinalStartPosition
            str = 0 < data.Count ? data[0] : "$";
            Entry<double> f_1;
            if (!ImportIO.TryFromIfcString(str, out f_1)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + str);
                // Numeric fallbacks store 0 but are flagged Null, so the 0 is not treated as a
                // real position.
                f_1 = new Entry<double>(DataEntry.Null, 0);
            }
            // longitudinalEndPosition
            str = 1 < data.Count ? data[1] : "$";
            Entry<double> f_2;
            if (!ImportIO.TryFromIfcString(str, out f_2)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + str);
                f_2 = new Entry<double>(DataEntry.Null, 0);
            }
            // transversePosition
            str = 2 < data.Count ? data[2] : "$";
            Entry<double> f_3;
            if (!ImportIO.TryFromIfcString(str, out f_3)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + str);
                f_3 = new Entry<double>(DataEntry.Null, 0);
            }
            // reinforcementRole
            str = 3 < data.Count ? data[3] : "$";
            Entry<IfcReinforcingBarRoleEnum> f_4;
            if (!ImportIO.TryFromIfcString(str, out f_4)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<Ifc4.IfcReinforcingBarRoleEnum> from " + str);
                // The role fallback pairs the NULL enum with a Null flag; only the flag reaches
                // the hash, because the enum byte is added only for Value.
                f_4 = new Entry<IfcReinforcingBarRoleEnum>(DataEntry.Null, IfcReinforcingBarRoleEnum.NULL);
            }
            // sectionDefinition
            str = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> f_5;
            if (!ImportIO.TryFromIfcString(str, out f_5)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str);
                f_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // crossSectionReinforcementDefinitions
            str = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> f_6;
            if (!ImportIO.TryFromIfcString(str, out f_6)) {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // The list fallback carries an empty collection instead of null, so code that
                // reads Value without checking Data does not meet a null list.
                f_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The object is built and registered by the public constructor even when some fields
            // failed and result is false.
            return (result, new IfcSectionReinforcementProperties(database, id, f_1, f_2, f_3, f_4, f_5, f_6));
        }
        
        public override string ToString()
        {
            // Writes the id, "= IFCSECTIONREINFORCEMENTPROPERTIES(" and the six entries
            // comma-separated, in the order the parser reads them.
            return ImportIO.ToIfcString(IfcId) + "= IFCSECTIONREINFORCEMENTPROPERTIES(" + ImportIO.ToIfcString(this.LongitudinalStartPosition) + "," + ImportIO.ToIfcString(this.LongitudinalEndPosition) + "," + ImportIO.ToIfcString(this.TransversePosition) + "," + ImportIO.ToIfcString(this.ReinforcementRole) + "," + ImportIO.ToIfcString(this.SectionDefinition) + "," + ImportIO.ToIfcString(this.CrossSectionReinforcementDefinitions) + ");";
        }
        
        /// <summary>
        /// Yields the section definition first, then every non-null id of the list in list order.
        /// Role and positions are not references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (this.SectionDefinition.Data == DataEntry.Value) {
                var id = this.SectionDefinition.Value;
                if (!id.IsNull) {
                    yield return this.SectionDefinition.Value;
                }
            }
            // Both the Data flag and a non-null Value are required before enumerating, so a
            // Value-flagged entry with no list yields nothing instead of failing.
            if (this.CrossSectionReinforcementDefinitions.Data == DataEntry.Value && this.CrossSectionReinforcementDefinitions.Value != null) {
                foreach (var definitionId in this.CrossSectionReinforcementDefinitions.Value.Where(id => !id.IsNull)) {
                    yield return definitionId;
                }
            }
        }
        
        /// <summary>
        /// Translates its own id, the section definition and the list ids through map, then
        /// constructs the copy in other, where it registers itself. The numeric and role entries
        /// are copied unchanged, and no lookup for an equal existing object is made.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var sectionDefinition = this.SectionDefinition.IfcIdCopy(map);
            var crossSectionReinforcementDefinitions = this.CrossSectionReinforcementDefinitions.IfcIdCopy(map);
            new IfcSectionReinforcementProperties(other, id, this.LongitudinalStartPosition, this.LongitudinalEndPosition, this.TransversePosition, this.ReinforcementRole, sectionDefinition, crossSectionReinforcementDefinitions);
        }
        
        /// <summary>
        /// Skips work when map already holds this id, which stops repeat copies when the same
        /// object is reached through several references.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Check that this item hasn't been copied to target already
            if (!map.ContainsKey(this.IfcId)) {
                // The section definition and then the list members are spawned in the target
                // first. Their target ids are what the hash and probe must contain, or no existing
                // target object could match.
                var sectionDefinition = this.SectionDefinition.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var crossSectionReinforcementDefinitions = this.CrossSectionReinforcementDefinitions.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                // The hash is recomputed over target ids, so it can differ from this object's own
                // hash in its source database.
                var contentHash = ComputeContentHash(this.LongitudinalStartPosition, this.LongitudinalEndPosition, this.TransversePosition, this.ReinforcementRole, sectionDefinition, crossSectionReinforcementDefinitions);
                var existing = target.ExistingIfcId(new IfcSectionReinforcementProperties(null, IfcId.Null, this.LongitudinalStartPosition, this.LongitudinalEndPosition, this.TransversePosition, this.ReinforcementRole, sectionDefinition, crossSectionReinforcementDefinitions, contentHash));
                if (existing != null) {
                    // Candidates are scanned in ascending id order; the first one deep-equal to
                    // this object is mapped and the method returns.
                    foreach (var id in existing.OrderBy(x => x.Id)) {
                        var obj = (IfcSectionReinforcementProperties)target.GetObject(id);
                        // DeepEquals runs with this object's add-ons and the target's add-ons, so
                        // a target object with different attached add-ons is not reused.
                        if (this.DeepEquals(thisAddOns, obj, targetAddOns, false)) {
                            // We found existing object in target
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }
                // We didn't find existing object in target
                var object_1 = new IfcSectionReinforcementProperties(target, new IfcId(target.MaxIfcId() + 1), this.LongitudinalStartPosition, this.LongitudinalEndPosition, this.TransversePosition, this.ReinforcementRole, sectionDefinition, crossSectionReinforcementDefinitions, contentHash);
                object_1.AddToDatabase();
                map.Add(this.IfcId, object_1.IfcId);
                // Add-on lists are copied only for a new object, each add-on hooked to the new id
                // through its own SpawnAddOnTo.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> adds) && adds != null) {
                    foreach (var a in adds.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, object_1.IfcId);
                    }
                }
            }
        }
        
        /// <summary>
        /// Does nothing; like AddOnTo, this type declares no object it attaches to as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// SameData is the same test as SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        
        /// <summary>
        /// The five scalar and reference entries must be equal under ==. The list is compared with
        /// ContentEqualsExpressSet, so it counts as the same only under that set comparison, not by
        /// reference identity.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcSectionReinforcementProperties it) {
                if ((this.LongitudinalStartPosition == it.LongitudinalStartPosition) && (this.LongitudinalEndPosition == it.LongitudinalEndPosition) && (this.TransversePosition == it.TransversePosition) && (this.ReinforcementRole == it.ReinforcementRole) && (this.SectionDefinition == it.SectionDefinition) && this.CrossSectionReinforcementDefinitions.ContentEqualsExpressSet(it.CrossSectionReinforcementDefinitions)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Each numeric entry is added whole. For the role, the Data byte is added first and the
        /// enum byte only when Value, so every Null role hashes the same. The section definition is
        /// added as an entry, and the list goes through AddExpressSet.
        /// </summary>
        static uint ComputeContentHash(Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6)
        {
            var crc = new Crc32();
            crc.Add(longitudinalStartPosition_1);
            crc.Add(longitudinalEndPosition_2);
            crc.Add(transversePosition_3);
            crc.Add((byte)reinforcementRole_4.Data);
            if (reinforcementRole_4.Data == DataEntry.Value) {
                crc.Add((byte)reinforcementRole_4.Value);
            }
            crc.Add(sectionDefinition_5);
            // Using AddExpressSet keeps the hash in step with the set comparison in SameContent,
            // so objects that compare equal there also hash alike.
            crc.AddExpressSet(crossSectionReinforcementDefinitions_6);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Follows ComputeContentHash for positions and role, but the section definition and list
        /// add the deep hashes of their referenced objects in Database. The add-on set attached to
        /// this object adds its deep hash as well.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add(this.LongitudinalStartPosition);
            crc.Add(this.LongitudinalEndPosition);
            crc.Add(this.TransversePosition);
            crc.Add((byte)this.ReinforcementRole.Data);
            if (this.ReinforcementRole.Data == DataEntry.Value) {
                crc.Add((byte)this.ReinforcementRole.Value);
            }
            crc.AddDeepHash(this.Database, this.SectionDefinition, addOns);
            crc.AddDeepHashExpressSet(this.Database, this.CrossSectionReinforcementDefinitions, addOns);
            // A missing add-on map or entry gives null, which DeepHashExpressSet receives as this
            // object's add-on list.
            var addsForThis = (addOns != null && addOns.TryGetValue(this.IfcId, out var list)) ? list : null;
            crc.Add(this.Database.DeepHashExpressSet(addsForThis, addOns, callAsAddOn: true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Returns false at the first difference: type, then each position, then the role.
        /// References are compared last because they are the most costly: the section definition
        /// deeply, the list as a deep set across both databases, then each side's add-on set.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) {
                return false;
            }
            if (!(item is IfcSectionReinforcementProperties obj)) {
                return false;
            }
            if (this.LongitudinalStartPosition != obj.LongitudinalStartPosition) {
                return false;
            }
            if (this.LongitudinalEndPosition != obj.LongitudinalEndPosition) {
                return false;
            }
            if (this.TransversePosition != obj.TransversePosition) {
                return false;
            }
            if (this.ReinforcementRole != obj.ReinforcementRole) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.SectionDefinition, thisAddOns, obj.Database, obj.SectionDefinition, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.CrossSectionReinforcementDefinitions, thisAddOns, obj.Database, obj.CrossSectionReinforcementDefinitions, itemAddOns)) {
                return false;
            }
            // Each side's add-on list is taken from its own map by its own id, because the two
            // objects may belong to different databases with different ids.
            var addsForThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list1)) ? list1 : null;
            var addsForItem = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var list2)) ? list2 : null;
            return this.Database.DeepEqualsExpressSet(addsForThis, thisAddOns, obj.Database, addsForItem, itemAddOns, callAsAddOn: true);
        }
    }
}
