/*
 * Represents one IFC waste terminal type record in an in-memory IfcDatabase: the attributes
 * inherited from the flow terminal type plus one predefined enum value. Every constructor path
 * computes a CRC content hash over all attributes except GlobalId and OwnerHistory and passes it
 * to the base class. The public constructor also registers the object with its database; the
 * private one does not, so it can build unregistered probes. Objects come from STEP text tokens,
 * from Spawn, or from copying into another database, either by plain id remapping or by a deep
 * copy that reuses equal objects already in the target. Equality has three levels: SameData,
 * SameContent and DeepEquals, with DeepHash matching the last.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcWasteTerminalType : IfcFlowTerminalType
    {
        /// <summary>
        /// Set only in the private constructor. It is an enum value, not a reference, so the copy
        /// methods carry it over unchanged instead of remapping it. It does take part in the
        /// content hash, SameContent, DeepHash, DeepEquals and the STEP output.
        /// </summary>
        public readonly Entry<IfcWasteTerminalTypeEnum> PredefinedType;

        /// <summary>
        /// IfcClassId for fast RTTI.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcWasteTerminalType; }

        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory, then
        /// calls AddToDatabase, so the object is registered in the database as soon as construction
        /// finishes. Every path that uses this overload (Spawn, parsing and AddCopyTo) therefore
        /// inserts into a database.
        /// </summary>
        public IfcWasteTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
 
        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it
        /// twice: once to build a lookup probe with a null database, and once to build the real
        /// copy, which it then registers itself.
        /// </summary>
        private IfcWasteTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) 
        {
            PredefinedType = predefinedType_10;
        }
        
        public static IfcWasteTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10)
        {
            // Guids must be unique in a database, so a guid already mapped to an id aborts with a
            // plain Exception before any object is created.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcWasteTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum. For example, with MaxIfcId 41 the
            // object gets id 42.
            return new IfcWasteTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// IfcWasteTerminalType from its IFC STEP string representation.
        /// </summary>
        public static (bool, IfcBase) TryWasteTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Parsing does not stop at the first bad attribute. Every attribute is tried, each
            // failure is reported, and this flag is cleared so the caller learns that at least one
            // value was replaced.
            var parseSuccess = true;
            
            string propStr;
            
            // Token 0 is not read here because the guid arrives as globalId_1. A record with too
            // few tokens is read as if the missing ones were "$", the STEP unset marker. For
            // example, with 6 tokens, attributes 6 through 9 parse from "$".
            propStr = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcId> ownerHistory_2))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + propStr);
                // Uses a null entry as the fallback so the constructor still gets a usable value
                // after a parse failure.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // make up something
            }
            
            propStr = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcId> name_3))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + propStr);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // make up something
            }
            
            propStr = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcId> description_4))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + propStr);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // make up something
            }
            
            propStr = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcId> applicableOccurrence_5))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + propStr);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // make up something
            }
            
            propStr = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + propStr);
                // Collection attributes fall back to the shared empty id collection with a Null
                // data state, never to a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // make up something
            }
            
            propStr = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + propStr);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // make up something
            }
            
            propStr = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcId> tag_8))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + propStr);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // make up something
            }
            
            propStr = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcId> elementType_9))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + propStr);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // make up something
            }
            
            propStr = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(propStr, out Entry<IfcWasteTerminalTypeEnum> predefinedType_10))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWasteTerminalTypeEnum> from " + propStr);
                // The enum attribute falls back to its NULL member, also with a Null data state.
                predefinedType_10 = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Null, IfcWasteTerminalTypeEnum.NULL); // make up something
            }
            
            // The object is built through the public constructor, so it joins the database even
            // when parseSuccess is false. The caller decides what to do with a partly made-up
            // record.
            return (parseSuccess, new IfcWasteTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser reads them. The five select-typed
        /// references are written through SelectToIfcString with the owning database. GlobalId,
        /// OwnerHistory, both collections and the enum use the plain writer.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCWASTETERMINALTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";

        /// <summary>
        /// This type adds no references beyond the inherited ones, because PredefinedType holds no
        /// id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, including this object's own id, is translated through map. GlobalId
            // and PredefinedType are copied as they are. The public constructor then registers the
            // new object in other under the mapped id.
            var _this_IfcId = IfcId.IfcIdCopy(map);
            var _OwnerHistory_ = OwnerHistory.IfcIdCopy(map);
            var _Name_ = Name.IfcIdCopy(map);
            var _Description_ = Description.IfcIdCopy(map);
            var _ApplicableOccurrence_ = ApplicableOccurrence.IfcIdCopy(map);
            var _HasPropertySets_ = HasPropertySets.IfcIdCopy(map);
            var _RepresentationMaps_ = RepresentationMaps.IfcIdCopy(map);
            var _Tag_ = Tag.IfcIdCopy(map);
            var _ElementType_ = ElementType.IfcIdCopy(map);
            new IfcWasteTerminalType(other, _this_IfcId, GlobalId, _OwnerHistory_, _Name_, _Description_, _ApplicableOccurrence_, _HasPropertySets_, _RepresentationMaps_, _Tag_, _ElementType_, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already present in map has been copied into target, so nothing is done
            // twice when the object is reached again through another path.
            if (map.ContainsKey(IfcId))
                return;

            // Inputs
            var _OwnerHistory_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Referenced objects are spawned into target before this object, and their target ids
            // come back here. The hash, the probe and the copy are therefore all expressed in
            // target-side ids.
            var _Name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var _Description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var _ApplicableOccurrence_ = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var _HasPropertySets_ = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var _RepresentationMaps_ = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var _Tag_ = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var _ElementType_ = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The source guid is kept unless target already uses it, in which case a fresh guid is
            // generated, because Spawn-style uniqueness also applies in the target.
            var globalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
            // Because the references are already translated, this hash can match the content
            // hashes of objects that already exist in target.
            var cHash = ComputeContentHash(_Name_, _Description_, _ApplicableOccurrence_, _HasPropertySets_, _RepresentationMaps_, _Tag_, _ElementType_, PredefinedType);

            // Early out : copy contains same data as another thing in target database already
            var existingIfcIds = target.ExistingIfcId(new IfcWasteTerminalType(null, IfcId.Null, globalId, _OwnerHistory_, _Name_, _Description_, _ApplicableOccurrence_, _HasPropertySets_, _RepresentationMaps_, _Tag_, _ElementType_, PredefinedType, cHash));
            // The probe passed to ExistingIfcId has a null database and is not registered, so it
            // serves only as a key for the hash and content lookup. A null result means there are
            // no candidates.
            if (existingIfcIds != null)
            {
                // Candidates are tried in ascending id order, so when several are deep-equal the
                // lowest id is reused. DeepEquals compares this source object, with thisAddOns,
                // against each candidate, with targetAddOns.
                foreach (var existingIfcId in existingIfcIds.OrderBy(x => x.Id))
                {
                    var other = (IfcWasteTerminalType)target.GetObject(existingIfcId);
                    if (DeepEquals(thisAddOns, other, targetAddOns, false))
                    {
                        // Reuses the existing object instead of adding a duplicate. Add-ons are
                        // not spawned on this path.
                        map.Add(IfcId, existingIfcId);
                        return;
                    }
                }
            }

            // Add new thing to target database
            var item = new IfcWasteTerminalType(target, new IfcId(target.MaxIfcId() + 1), globalId, _OwnerHistory_, _Name_, _Description_, _ApplicableOccurrence_, _HasPropertySets_, _RepresentationMaps_, _Tag_, _ElementType_, PredefinedType, cHash);
            // The private constructor does not register, so registration is done explicitly here.
            item.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so they can resolve this
            // object through map while they hook onto it.
            map.Add(IfcId, item.IfcId);

            // Add-ons
            if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
            {
                
                // Add-on ids are resolved in the source database, and ids with no object are
                // skipped. Each remaining add-on is spawned into target with the new item's id as
                // its hook.
                foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                }
            }
        }

        /// <summary>
        /// An object of this type brings nothing along when spawned as an add-on, which matches
        /// AddOnTo returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Stricter than SameContent: the guid and owner history must also match before the content
        /// is compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcWasteTerminalType type))
                return false;

            if (GlobalId != type.GlobalId || OwnerHistory != type.OwnerHistory)
                return false;

            return SameContent(type);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcWasteTerminalType type))
                return false;

            if (Name != type.Name) return false; // Entry<IfcId>
            if (Description != type.Description) return false; // Entry<IfcId>
            if (ApplicableOccurrence != type.ApplicableOccurrence) return false; // Entry<IfcId>
            // HasPropertySets uses the ExpressSet comparison while RepresentationMaps uses the
            // plain one. ComputeContentHash and DeepHash use the same pairing, so contents that
            // compare equal also produce equal hashes.
            if (!HasPropertySets.ContentEqualsExpressSet(type.HasPropertySets)) return false; // Entry<ReadOnlyCollection<IfcId>>
            if (!RepresentationMaps.ContentEquals(type.RepresentationMaps)) return false; // Entry<ReadOnlyCollection<IfcId>>
            if (Tag != type.Tag) return false; // Entry<IfcId>
            if (ElementType != type.ElementType) return false; // Entry<IfcId>
            if (PredefinedType != type.PredefinedType) return false; // Entry<IfcWasteTerminalTypeEnum>
            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10)
        {
            // Hashes exactly the attributes that SameContent compares, leaving out GlobalId and
            // OwnerHistory. Two objects that differ only in guid or owner history therefore get
            // the same hash.
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The data-state byte is always hashed, but the enum value only when the state is
            // Value. A null or unset entry therefore hashes the same whatever Value it happens to
            // hold.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// This type never attaches to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, references are followed into the objects they point to rather
        /// than hashed as ids. This lets equal structures in databases with different id numbering
        /// hash the same. The object's own add-ons are also mixed in as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // A null addOns map, or one with no entry for this id, yields a null set, which is
            // still hashed.
            var addOnsSet = addOns != null && addOns.TryGetValue(IfcId, out var set) ? set : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsSet, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash step by step: each reference is compared across the two objects'
        /// databases, the enum is compared directly, and the add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcWasteTerminalType type)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, type.Database, type.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, type.Database, type.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, type.Database, type.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, type.Database, type.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, type.Database, type.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, type.Database, type.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, type.Database, type.ElementType, itemAddOns)) return false;
            if (PredefinedType != type.PredefinedType) return false;
            // Each side's add-on list is looked up under its own id and in its own map, because
            // the two objects can live in different databases with different ids.
            var thisAddOnsSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var set) ? set : null;
            var itemAddOnsSet = itemAddOns != null && itemAddOns.TryGetValue(type.IfcId, out var set2) ? set2 : null;
            return Database.DeepEqualsExpressSet(thisAddOnsSet, thisAddOns, type.Database, itemAddOnsSet, itemAddOns, true);
        }

    }
}
