/*
 * Holds one IFC4 IFCSPACE record in an IfcDatabase and carries it through reading, writing,
 * copying and comparison. A space can be created in three ways: the public constructor hashes its
 * content and registers it, Spawn picks a fresh id and rejects a duplicate guid, and
 * TrySpaceFromIfcString parses positional attribute strings. ToString writes the record back as a
 * STEP line. AddCopyTo and SpawnDeepCopyTo move the space into another database through an id map,
 * and SpawnDeepCopyTo reuses an existing target entity when it is deep-equal. Comparison comes in
 * layers: SameData and SameContent compare ids directly, while DeepHash and DeepEquals follow the
 * references and add-ons.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed leaf entity, so every cast to IfcSpace in the comparison methods tests the exact
    /// type.
    /// </summary>
    public sealed class IfcSpace : IfcSpatialStructureElement, IIfcSpaceBoundarySelect
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcSpace; }
        /// <summary>
        /// Value is only meaningful when Data is DataEntry.Value, which is why hashing adds the
        /// value byte only in that case.
        /// </summary>
        public readonly Entry<IfcSpaceTypeEnum> PredefinedType;
        /// <summary>
        /// A failed parse stores Data Null with Value 0d, so check Data before trusting Value.
        /// </summary>
        public readonly Entry<double> ElevationWithFlooring;
        /// <summary>
        /// Hashes only attributes 3 to 11, leaving out GlobalId and OwnerHistory, so two spaces
        /// that differ only in guid or owner get the same content hash. It then registers the new
        /// object through AddToDatabase.
        /// </summary>
        public IfcSpace(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11)) { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register the object, so SpawnDeepCopyTo can build
        /// a probe with a null database and build a copy before adding it.
        /// </summary>
        private IfcSpace(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
            ElevationWithFlooring = elevationWithFlooring_11;
        }
        
        /// <summary>
        /// Throws if the guid is already mapped in db. The new id is one above the current maximum;
        /// for example, a maximum of 41 gives 42.
        /// </summary>
        public static IfcSpace Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcSpace.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcSpace(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11);
        }
        /// <summary>
        /// data holds the positional attribute strings. Index 0 is the guid, which the caller has
        /// already parsed into globalId_1, so data[1] through data[10] map to attributes 2 to 11.
        /// </summary>
        public static (bool, IfcBase) TrySpaceFromIfcString(IfcDatabase database,IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string s; var result = true;
            // A short list is padded with "$", the STEP unset marker; with five strings, indices 5
            // to 10 all read as "$". A parse failure sets result to false, logs an error and
            // substitutes a Null entry instead of aborting.
            s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_8)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); longName_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Enum attributes fall back to the NULL member with Data set to Null.
            s = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcElementCompositionEnum> compositionType_9)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcElementCompositionEnum> from " + s); compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL); }
            s = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcSpaceTypeEnum> predefinedType_10)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSpaceTypeEnum> from " + s); predefinedType_10 = new Entry<IfcSpaceTypeEnum>(DataEntry.Null, IfcSpaceTypeEnum.NULL); }
            s = 10 < data.Count ? data[10] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<double> elevationWithFlooring_11)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); elevationWithFlooring_11 = new Entry<double>(DataEntry.Null, 0d); }
            // Goes through the public constructor, so the space is added to the database even when
            // result is false. Callers must check the first tuple item themselves.
            return (result, new IfcSpace(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11));
        }
        /// <summary>
        /// Writes the attributes in schema order. Name, Description, ObjectType and LongName go
        /// through SelectToIfcString with the database, while the other references use plain
        /// ToIfcString.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSPACE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + ImportIO.ToIfcString(CompositionType) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(ElevationWithFlooring) + ");"; }
        /// <summary>
        /// Builds a replacement with the same IfcId and GlobalId, changing only placement and
        /// representation; a null id becomes a Null entry. Because it uses the public constructor,
        /// the replacement also passes through AddToDatabase.
        /// </summary>
        public override Ifc4.IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcSpace(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), LongName, CompositionType, PredefinedType, ElevationWithFlooring); }
        /// <summary>
        /// IfcSpace adds no references of its own beyond those the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Maps its own id and each reference id through map. GlobalId and the enum and double
        /// values are copied unchanged. The result is registered in other by the public constructor
        /// and is not returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var new_ifcId = SharedExtensions.IfcIdCopy(IfcId, map); var ownerHistory_2_copy = ImportExtensions.IfcIdCopy(OwnerHistory, map); var name_3_copy = ImportExtensions.IfcIdCopy(Name, map); var description_4_copy = ImportExtensions.IfcIdCopy(Description, map); var objectType_5_copy = ImportExtensions.IfcIdCopy(ObjectType, map); var objectPlacement_6_copy = ImportExtensions.IfcIdCopy(ObjectPlacement, map); var representation_7_copy = ImportExtensions.IfcIdCopy(Representation, map); var longName_8_copy = ImportExtensions.IfcIdCopy(LongName, map); new IfcSpace(other, new_ifcId, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, longName_8_copy, CompositionType, PredefinedType, ElevationWithFlooring); }
        /// <summary>
        /// Does nothing if this id is already in map, so repeated visits never create a second
        /// copy.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so that their target ids exist before the content
                // hash and the duplicate search below.
                var ownerHistory_2_copy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                var name_3_copy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var description_4_copy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var objectType_5_copy = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6_copy = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                var representation_7_copy = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
                var longName_8_copy = ImportExtensions.IfcIdSpawn(LongName, Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid if the target has not used it yet; otherwise the target
                // supplies a new one.
                Obtevia.QGuid globalId_2 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();


                // The hash is taken over the remapped ids, so it matches the content hash of an
                // equivalent entity already stored in the target.
                var globalContentHash = ComputeContentHash(name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, longName_8_copy, CompositionType, PredefinedType, ElevationWithFlooring);
                // The probe has a null database and a Null id and is used only as a search key. If
                // ExistingIfcId returns null, the pattern fails and the search is skipped.
                if (target.ExistingIfcId(new IfcSpace(null, IfcId.Null, globalId_2, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, longName_8_copy, CompositionType, PredefinedType, ElevationWithFlooring, globalContentHash)) is IEnumerable<IfcId> enumerable)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused every time.
                    foreach(var existingCopy in enumerable.OrderBy(x=>x.Id))
                    {
                        var itemCopy = (IfcSpace)target.GetObject(existingCopy);
                        // The candidate is compared against this source space, with add-ons, on
                        // the source side. On a match the existing id is mapped and no new entity
                        // is made.
                        if (DeepEquals(thisAddOns, itemCopy, targetAddOns, false))
                        {
                            map.Add(IfcId, existingCopy);
                            return;
                        }
                    }
                }

                // Uses the private constructor, so AddToDatabase must be called explicitly on the
                // next line.
                var copy = new IfcSpace(target, new IfcId(target.MaxIfcId() + 1), globalId_2, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, longName_8_copy, CompositionType, PredefinedType, ElevationWithFlooring, globalContentHash);
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any lookup of this id
                // during their spawning finds the copy.
                map.Add(IfcId, copy.IfcId);
                // Add-on lists that are null and ids that no longer resolve to an object are
                // skipped. Each add-on receives the copy's id as its hook.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns)) { if (addOns != null) { foreach(var item in addOns.Select(id=>Database.GetObject(id)).Where(x=>x!=null)) { item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId); } } }
            }
        }
        /// <summary>
        /// AddOnTo is empty for a space, so it never hooks onto another entity and this is a no-op.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
        /// <summary>
        /// Requires the same GlobalId and OwnerHistory as well as the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null) { if (item is IfcSpace item_cast) { if (GlobalId == item_cast.GlobalId && OwnerHistory == item_cast.OwnerHistory) { return SameContent(item_cast); } } }
            return false;
        }
        /// <summary>
        /// References are compared by id without being followed, so this only means something for
        /// two entities in the same database numbering.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null) { if (item is IfcSpace item_cast) { if (Name == item_cast.Name && Description == item_cast.Description && ObjectType == item_cast.ObjectType && ObjectPlacement == item_cast.ObjectPlacement && Representation == item_cast.Representation && LongName == item_cast.LongName && CompositionType == item_cast.CompositionType && PredefinedType == item_cast.PredefinedType && ElevationWithFlooring == item_cast.ElevationWithFlooring) { return true; } } }
            return false;
        }
        /// <summary>
        /// For each enum, the Data byte is added and the value byte follows only when set. This
        /// keeps a Null entry distinct from a set entry whose stored value happens to match. The
        /// method returns the CRC's Inverse.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, longName_8);
            crc.Add((byte)(compositionType_9.Data));
            if (compositionType_9.Data == DataEntry.Value) { crc.Add((byte)(compositionType_9.Value)); }
            crc.Add((byte)(predefinedType_10.Data));
            if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)(predefinedType_10.Value)); }
            ImportIO.Add(crc, elevationWithFlooring_11);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Mirrors ComputeContentHash, but hashes each reference through the object it points to in
        /// Database, then folds in a hash of this space's add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
            crc.Add((byte)(CompositionType.Data));
            if (CompositionType.Data == DataEntry.Value) { crc.Add((byte)(CompositionType.Value)); }
            crc.Add((byte)(PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)(PredefinedType.Value)); }
            ImportIO.Add(crc, ElevationWithFlooring);
            // A null map or a missing entry passes null, which stands for no add-ons.
            var addOns_itemAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> itemAddOns)) ? itemAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_itemAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the fields in the same order as DeepHash and returns false at the first
        /// difference. References are compared across the two databases by content, not by id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) { return false; }
            if (!(item is IfcSpace item_cast)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_cast.Database, item_cast.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_cast.Database, item_cast.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_cast.Database, item_cast.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item_cast.Database, item_cast.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item_cast.Database, item_cast.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, item_cast.Database, item_cast.LongName, itemAddOns)) { return false; }
            // Enum and double entries are compared with the Entry inequality operator, not
            // followed.
            if (CompositionType != item_cast.CompositionType) { return false; }
            if (PredefinedType != item_cast.PredefinedType) { return false; }
            if (ElevationWithFlooring != item_cast.ElevationWithFlooring) { return false; }
            // Each side looks up add-ons under its own IfcId in its own map, because the two
            // spaces can sit in different databases with different ids.
            var thisAddOns_itemAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> itemAddOns1)) ? itemAddOns1 : null;
            var itemAddOns_itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(item_cast.IfcId, out List<IfcId> itemAddOns2)) ? itemAddOns2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_itemAddOns, thisAddOns, item_cast.Database, itemAddOns_itemAddOns, itemAddOns, true);
        }
        #region Reversed References
        /// <summary>
        /// Scans every IfcRelCoversSpaces in the database on each enumeration and keeps those whose
        /// RelatingSpace is set to this id. The query is lazy and runs again every time it is read.
        /// </summary>
        public IEnumerable<IfcRelCoversSpaces> HasCoverings { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x).Where(x => x.RelatingSpace.Data == DataEntry.Value && x.RelatingSpace.Value == IfcId); } }
        /// <summary>
        /// Works the same way for IfcRelSpaceBoundary; a relation whose RelatingSpace is Null never
        /// matches.
        /// </summary>
        public IEnumerable<IfcRelSpaceBoundary> BoundedBy { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x).Where(x => x.RelatingSpace.Data == DataEntry.Value && x.RelatingSpace.Value == IfcId); } }
        #endregion
    }
}
