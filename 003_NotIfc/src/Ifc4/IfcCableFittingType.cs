/*
 * Holds one cable fitting type record in an in-memory IFC database and moves it between STEP text,
 * a database and other databases. The public constructor computes a content hash over every
 * attribute except the global id and owner history, and then registers the object; Spawn and the
 * parser both build objects through it. TryCableFittingTypeFromIfcString reads the positional
 * attribute strings, and ToString writes them back in the same order. AddCopyTo rewrites
 * references through an id map. SpawnDeepCopyTo first copies the referenced objects and then
 * reuses a deep-equal object in the target or creates a new one. SameData and SameContent compare
 * values directly, while DeepHash and DeepEquals follow references and add-ons.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
    public sealed class IfcCableFittingType : IfcFlowFittingType
    {
        // IfcCableFittingType : IfcFlowFittingType
        public readonly Entry<IfcCableFittingTypeEnum> PredefinedType; // optional

        public override IfcClassId ClassId() => IfcClassId.IfcCableFittingType;

        /// <summary>
        /// Chains to the private constructor with a content hash built from attributes 3 to 10, so
        /// the global id and owner history never affect the hash, and then calls AddToDatabase.
        /// Every object built through this constructor is therefore registered, including those
        /// made by Spawn, by parsing and by AddCopyTo.
        /// </summary>
        public IfcCableFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2 // optional
            , Entry<IfcId> name_3 // optional
            , Entry<IfcId> description_4 // optional
            , Entry<IfcId> applicableOccurrence_5 // optional
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 // optional
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 // optional
            , Entry<IfcId> tag_8 // optional
            , Entry<IfcId> elementType_9 // optional
            , Entry<IfcCableFittingTypeEnum> predefinedType_10 // optional
            ) : this(database, id, globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10)){ AddToDatabase();}
        /// <summary>
        /// Does not register the object. SpawnDeepCopyTo uses it with a null database for a lookup
        /// probe, and again for the real copy, which it then registers itself.
        /// </summary>
        private IfcCableFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2 // optional
            , Entry<IfcId> name_3 // optional
            , Entry<IfcId> description_4 // optional
            , Entry<IfcId> applicableOccurrence_5 // optional
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 // optional
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 // optional
            , Entry<IfcId> tag_8 // optional
            , Entry<IfcId> elementType_9 // optional
            , Entry<IfcCableFittingTypeEnum> predefinedType_10 // optional
            , uint contentHash) : base(database,id, globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,contentHash)
        {
            PredefinedType=predefinedType_10; // optional
        }

        public static IfcCableFittingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2 // optional
            , Entry<IfcId> name_3 // optional
            , Entry<IfcId> description_4 // optional
            , Entry<IfcId> applicableOccurrence_5 // optional
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 // optional
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 // optional
            , Entry<IfcId> tag_8 // optional
            , Entry<IfcId> elementType_9 // optional
            , Entry<IfcCableFittingTypeEnum> predefinedType_10 // optional
            )
        {
            // A global id may appear only once per database, so a duplicate throws instead of
            // returning the existing object.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)throw new Exception("IfcCableFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum; for example, with a highest id of 41 the
            // new object gets 42.
            return new IfcCableFittingType(db,new IfcId(1 + db.MaxIfcId()),globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10);
        }

        /// <summary>
        /// Only reports an error through Messages and does not throw, so parsing goes on with the
        /// remaining attributes.
        /// </summary>
        private static void ReportParseFailure(IfcId id, string typeName, string s)
        {
            Messages.Handle(Messages.Type.Error, "IfcCableFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse " + typeName + " from " + s);
        }

        /// <summary>
        /// data holds the attribute strings in STEP order. Index 0 is the global id, which the
        /// caller has already parsed into globalId_1, so reading starts at index 1.
        /// </summary>
        public static (bool, IfcBase) TryCableFittingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var s = "$";
            var ok = true;
            // A list shorter than ten entries reads the missing trailing attributes as "$", the
            // STEP unset token; for example, with 5 entries, indices 5 to 9 all become "$".
            s = 1 < data.Count ? data[1] : "$";
            // On failure the result flag goes false, the text is reported, and a null entry is
            // substituted so the object can still be built.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; ReportParseFailure(id, "Entry<IfcId>", s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); } // optional
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; ReportParseFailure(id, "Entry<IfcId>", s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); } // optional
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; ReportParseFailure(id, "Entry<IfcId>", s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); } // optional
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { ok = false; ReportParseFailure(id, "Entry<IfcId>", s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); } // optional
            s = 5 < data.Count ? data[5] : "$";
            // Collection attributes fall back to the shared empty id collection rather than null,
            // so later hashing and copying always get a collection.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { ok = false; ReportParseFailure(id, "Entry<ReadOnlyCollection<IfcId>>", s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // optional
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { ok = false; ReportParseFailure(id, "Entry<ReadOnlyCollection<IfcId>>", s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // optional
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { ok = false; ReportParseFailure(id, "Entry<IfcId>", s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); } // optional
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { ok = false; ReportParseFailure(id, "Entry<IfcId>", s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); } // optional
            s = 9 < data.Count ? data[9] : "$";
            // The enum falls back to its NULL member with a null data flag.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcCableFittingTypeEnum> predefinedType_10)) { ok = false; ReportParseFailure(id, "Entry<Ifc4.IfcCableFittingTypeEnum>", s); predefinedType_10 = new Entry<IfcCableFittingTypeEnum>(DataEntry.Null, IfcCableFittingTypeEnum.NULL); } // optional
            // The object is built and registered even when ok is false; the caller must check the
            // flag to learn that some attributes were defaulted.
            return (ok, new IfcCableFittingType(database,id, globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10));
        }

        /// <summary>
        /// Writes "id= IFCCABLEFITTINGTYPE(...);" in the same attribute order the parser reads.
        /// Name, Description, ApplicableOccurrence, Tag and ElementType go through
        /// SelectToIfcString, which is given the database.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(this.IfcId)}= IFCCABLEFITTINGTYPE({(global::ImportIO.ToIfcString(GlobalId))}"+
            $",{ImportIO.ToIfcString(OwnerHistory)}"+
            $",{ImportIO.SelectToIfcString(Name, Database)}"+
            $",{ImportIO.SelectToIfcString(Description, Database)}"+
            $",{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)}"+
            $",{ImportIO.ToIfcString(HasPropertySets)}"+
            $",{ImportIO.ToIfcString(RepresentationMaps)}"+
            $",{ImportIO.SelectToIfcString(Tag, Database)}"+
            $",{ImportIO.SelectToIfcString(ElementType, Database)}"+
            $",{ImportIO.ToIfcString(PredefinedType)});";

        /// <summary>
        /// Adds nothing to the base list, because PredefinedType holds no object reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds()) yield return x;
        }
        /// <summary>
        /// Every reference, including this object's own id, is translated through map, so all
        /// referenced objects must already have entries. GlobalId is kept as is, and the public
        /// constructor recomputes the hash and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = this.IfcId.IfcIdCopy(map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            var nameCopy = Name.IfcIdCopy(map);
            var descriptionCopy = Description.IfcIdCopy(map);
            var applicableOccurrenceCopy = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySetsCopy = HasPropertySets.IfcIdCopy(map);
            var representationMapsCopy = RepresentationMaps.IfcIdCopy(map);
            var tagCopy = Tag.IfcIdCopy(map);
            var elementTypeCopy = ElementType.IfcIdCopy(map);
            new IfcCableFittingType(other, idCopy, GlobalId,ownerHistoryCopy,nameCopy,descriptionCopy,applicableOccurrenceCopy,hasPropertySetsCopy,representationMapsCopy,tagCopy,elementTypeCopy,PredefinedType);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map has been copied or matched before; skipping it keeps one
            // target id per source id and stops repeated work on shared references.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced objects are spawned first, so the copy holds target ids and its hash
                // is computed from them.
                var ownerHistoryCopy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var nameCopy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var descriptionCopy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrenceCopy = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySetsCopy = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationMapsCopy = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tagCopy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var elementTypeCopy = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the target already uses this global id, a fresh one is taken, which keeps ids
                // unique there.
                var newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // Hashing the translated references makes the value comparable with hashes stored
                // for objects that already exist in the target.
                var contentHash = ComputeContentHash(nameCopy,descriptionCopy,applicableOccurrenceCopy,hasPropertySetsCopy,representationMapsCopy,tagCopy,elementTypeCopy,PredefinedType);
                // The probe has a null database and a null id, and it is never registered; it only
                // lets ExistingIfcId look up objects with the same content hash, and a null result
                // means none.
                var candidates = target.ExistingIfcId(new IfcCableFittingType(null,NotIfc.IfcId.Null,newGuid,ownerHistoryCopy,nameCopy,descriptionCopy,applicableOccurrenceCopy,hasPropertySetsCopy,representationMapsCopy,tagCopy,elementTypeCopy,PredefinedType, contentHash));
                if (candidates != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused every time.
                    foreach (var candidate in candidates.OrderBy(x=>x.Id))
                    {
                        var item = (IfcCableFittingType)target.GetObject(candidate);
                        // A hash match alone is not enough, so each candidate is checked with a
                        // full deep comparison that includes add-ons.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            // On reuse no object is created and the source's add-ons are not
                            // copied again.
                            map.Add(this.IfcId, candidate);
                            return;
                        }
                    }
                }
                // The copy gets the next free id in the target and keeps the hash already
                // computed.
                var copy = new IfcCableFittingType(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType, contentHash);
                copy.AddToDatabase();
                map.Add(this.IfcId,copy.IfcId);
                // Runs only after the copy is registered and mapped, so add-ons can refer back to
                // it. Each add-on of the source is attached with the copy's id as hook; a null
                // list or an id with no object is skipped.
                if (thisAddOns.TryGetValue(this.IfcId,out var addOns) && (addOns != null)) foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }
        /// <summary>
        /// Does nothing, matching AddOnTo, which names no hook objects for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId){}
        /// <summary>
        /// Stricter than SameContent: it also requires equal GlobalId and OwnerHistory references.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                var x = item as IfcCableFittingType;
                if ((x != null) && (GlobalId == x.GlobalId) && (OwnerHistory == x.OwnerHistory)) return SameContent(x);
            }
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var x = item as IfcCableFittingType;
                // HasPropertySets uses the set comparison and RepresentationMaps the plain one, as
                // in ComputeContentHash, so objects equal here also hash equally. A change to one
                // method needs the same change in the other.
                if ((x != null) && (Name == x.Name) && (Description == x.Description) && (ApplicableOccurrence == x.ApplicableOccurrence) && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) && RepresentationMaps.ContentEquals(x.RepresentationMaps) && (Tag == x.Tag) && (ElementType == x.ElementType) && (PredefinedType == x.PredefinedType)) return true;
            }
            return false;
        }
        /// <summary>
        /// Leaves out the global id and owner history, as SameContent does, so objects that differ
        /// only in those still collide and can be matched as the same content.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3 // optional
            , Entry<IfcId> description_4 // optional
            , Entry<IfcId> applicableOccurrence_5 // optional
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 // optional
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 // optional
            , Entry<IfcId> tag_8 // optional
            , Entry<IfcId> elementType_9 // optional
            , Entry<IfcCableFittingTypeEnum> predefinedType_10 // optional
            )
        {
            var crc=new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The data flag byte is always added and the enum byte only when a value is present,
            // so an unset entry and a set one hash differently.
            crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the content of referenced objects, looked up in Database, rather than their ids,
        /// so equal structures in different databases give equal hashes. The add-ons attached to
        /// this object are then folded in as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            var crc=new Crc32();
            ImportDeepComparison.AddDeepHash(crc,Database,Name,addOns);//optional
            ImportDeepComparison.AddDeepHash(crc,Database,Description,addOns);//optional
            ImportDeepComparison.AddDeepHash(crc,Database,ApplicableOccurrence,addOns);//optional
            ImportDeepComparison.AddDeepHashExpressSet(crc,Database,HasPropertySets,addOns); //optional
            ImportDeepComparison.AddDeepHash(crc,Database,RepresentationMaps,addOns);//optional
            ImportDeepComparison.AddDeepHash(crc,Database,Tag,addOns);//optional
            ImportDeepComparison.AddDeepHash(crc,Database,ElementType,addOns);//optional
            crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value); //optional
            // Without an add-on dictionary, or without an entry for this id, a null container is
            // passed, meaning there are no add-ons.
            var container = (addOns != null && addOns.TryGetValue(this.IfcId, out var x) ) ? x : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, container, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Returns false at the first mismatch. It ignores GlobalId and OwnerHistory, follows each
        /// reference in its own database on both sides, and compares the attached add-on lists as
        /// sets last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if (item == null) return false;
            var x = item as IfcCableFittingType;
            if (x == null) return false;
            if(!ImportDeepComparison.DeepEquals(Database,this.Name,thisAddOns,x.Database,x.Name,itemAddOns))return false;//optional
            if(!ImportDeepComparison.DeepEquals(Database,this.Description,thisAddOns,x.Database,x.Description,itemAddOns))return false;//optional
            if(!ImportDeepComparison.DeepEquals(Database,this.ApplicableOccurrence,thisAddOns,x.Database,x.ApplicableOccurrence,itemAddOns))return false;//optional
            if(!ImportDeepComparison.DeepEqualsExpressSet(Database,this.HasPropertySets,thisAddOns,x.Database,x.HasPropertySets,itemAddOns))return false;//optional
            if(!ImportDeepComparison.DeepEquals(Database,this.RepresentationMaps,thisAddOns,x.Database,x.RepresentationMaps,itemAddOns))return false;//optional
            if(!ImportDeepComparison.DeepEquals(Database,this.Tag,thisAddOns,x.Database,x.Tag,itemAddOns))return false;//optional
            if(!ImportDeepComparison.DeepEquals(Database,this.ElementType,thisAddOns,x.Database,x.ElementType,itemAddOns))return false;//optional
            // The enum entry holds no reference, so it is compared directly instead of through the
            // databases.
            if(this.PredefinedType!=x.PredefinedType)return false;//optional
            var container = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var y)) ? y : null;
            var itemContainer = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var z)) ? z : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, container, thisAddOns, x.Database, itemContainer, itemAddOns, true);
        }
    } // IfcCableFittingType
} // Ifc4
