/*
 * Models one kind of building element with a typed predefined-type field, and moves it between a
 * STEP-style attribute list, an in-memory database and other databases. The public constructor
 * registers each new object in its database, while the private one only builds it, so copy code
 * can test a candidate before it is stored. Content hashes and equality checks cover every
 * attribute except GlobalId and OwnerHistory, which lets identical content from another source be
 * matched. Deep copies spawn referenced objects first, reuse a matching object already in the
 * target when one exists, and only then create a new object and pass its add-ons across.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
    /// <summary>
    /// Adds only PredefinedType to the inherited attributes; every other field and reference comes
    /// from the base class.
    /// </summary>
    public sealed class IfcProtectiveDeviceTrippingUnit : IfcDistributionControlElement {
        /// <summary>
        /// Stored with a data tag so an unset or null value is kept apart from a real enum value.
        /// </summary>
        public readonly Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> PredefinedType;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcProtectiveDeviceTrippingUnit;
        }

        /// <summary>
        /// The content hash is computed from the incoming entries before the base class sees them,
        /// so the object is complete when it is added to the database.
        /// </summary>
        public IfcProtectiveDeviceTrippingUnit(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration happens here and not in the private constructor, so every path through
            // this overload puts the object in the database.
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object, which lets SpawnDeepCopyTo build a probe with a null
        /// database and decide later whether to add it.
        /// </summary>
        private IfcProtectiveDeviceTrippingUnit(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Takes the next free id as one more than the database's highest id, so ids grow with each
        /// spawn; a guid already present in the database is rejected with an exception.
        /// </summary>
        public static IfcProtectiveDeviceTrippingUnit Spawn(IfcDatabase db,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcProtectiveDeviceTrippingUnit.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // Goes through the public constructor, so the new object is added to db before it is
            // returned.
            return new IfcProtectiveDeviceTrippingUnit(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// data[0] is not read here because the guid has already been parsed and arrives as
        /// globalId_1; index n of data holds attribute n + 1.
        /// </summary>
        public static (bool, IfcBase) TryProtectiveDeviceTrippingUnitFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            // Stays true only if every attribute parses, but the object is built and returned even
            // when it turns false.
            bool success = true;
            // A list that is too short gets '$', the STEP marker for an unset attribute, instead
            // of being indexed past its end.
            string xOwnerHistory_2 = (1 < data.Count) ? data[1] : "$";
            // On a parse failure, each attribute below logs a warning naming this object's id and
            // the raw text, then falls back to a Null entry so the remaining attributes can still
            // be read.
            if (!ImportIO.TryFromIfcString(xOwnerHistory_2, out Entry<IfcId> global_ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xOwnerHistory_2);
                global_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xName_3 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(xName_3, out Entry<IfcId> global_name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xName_3);
                global_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xDescription_4 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(xDescription_4, out Entry<IfcId> global_description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xDescription_4);
                global_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xObjectType_5 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(xObjectType_5, out Entry<IfcId> global_objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xObjectType_5);
                global_objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xObjectPlacement_6 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(xObjectPlacement_6, out Entry<IfcId> global_objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xObjectPlacement_6);
                global_objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xRepresentation_7 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(xRepresentation_7, out Entry<IfcId> global_representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xRepresentation_7);
                global_representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xTag_8 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(xTag_8, out Entry<IfcId> global_tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + xTag_8);
                global_tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string xPredefinedType_9 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(xPredefinedType_9, out Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> global_predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProtectiveDeviceTrippingUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProtectiveDeviceTrippingUnitTypeEnum> from " + xPredefinedType_9);
                global_predefinedType_9 = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL);
            }
            // Uses the public constructor, so a partly parsed object is still added to the
            // database; callers must check the flag to know whether any fields were replaced by
            // Null.
            return (success, new IfcProtectiveDeviceTrippingUnit(database, id, globalId_1, global_ownerHistory_2, global_name_3, global_description_4, global_objectType_5, global_objectPlacement_6, global_representation_7, global_tag_8, global_predefinedType_9));
        }

        /// <summary>
        /// Writes the attributes in the same order that
        /// TryProtectiveDeviceTrippingUnitFromIfcString reads them, so a written line can be parsed
        /// back.
        /// </summary>
        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
            // database, unlike the other references, which are written from the entry alone.
            return ImportIO.ToIfcString(IfcId)
                + "= IFCPROTECTIVEDEVICETRIPPINGUNIT("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Returns a new object with the same id and guid instead of changing this one, because the
        /// fields are read-only.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // A null id turns into a Null-tagged entry, so clearing the geometry writes '$' rather
            // than a reference. The public constructor adds the replacement to the database under
            // the existing id.
            return new IfcProtectiveDeviceTrippingUnit(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }
        /// <summary>
        /// PredefinedType is an enum and holds no reference, so the base class's references are the
        /// full set.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Expects map to already hold target ids for this object and every object it references;
        /// the copy keeps the same guid and is placed in other by the public constructor.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Its own id is remapped as well, so the copy may sit at a different id in other.
            IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> global_ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> global_name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> global_description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> global_objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> global_objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> global_representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> global_tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            // The result is not stored here because construction alone adds it to other.
            new IfcProtectiveDeviceTrippingUnit(other, ifcId, GlobalId, global_ownerHistory_2, global_name_3, global_description_4, global_objectType_5, global_objectPlacement_6, global_representation_7, global_tag_8, PredefinedType);
        }
        /// <summary>
        /// Copies this object into target unless map already records it, which keeps shared objects
        /// from being copied twice and ends recursion through cycles in the map.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Each referenced object is spawned into target first, so the entries below hold
                // target ids before this object's hash is taken.
                Entry<IfcId> global_ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> global_name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> global_description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> global_objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> global_objectPlacement_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> global_representation_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> global_tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless target already uses it; in that case a fresh guid
                // is issued, so the copy never duplicates a guid in target.
                Obtevia.QGuid globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash uses the remapped references, so it can match objects already stored in
                // target.
                uint contentHash = ComputeContentHash(global_name_3, global_description_4, global_objectType_5, global_objectPlacement_6, global_representation_7, global_tag_8, PredefinedType);
                // The probe is built with the private constructor and a null database, so it is
                // never registered; it only carries the content used to look up candidates.
                var existingIfcIds = target.ExistingIfcId(new IfcProtectiveDeviceTrippingUnit(null, IfcId.Null, globalId, global_ownerHistory_2, global_name_3, global_description_4, global_objectType_5, global_objectPlacement_6, global_representation_7, global_tag_8, PredefinedType, contentHash));
                if (existingIfcIds != null)
                {
                    // Candidates are checked in ascending id order, so when several match, the
                    // lowest id is reused every time.
                    foreach (var existingId in existingIfcIds.OrderBy(x => x.Id))
                    {
                        var thatObject = (IfcProtectiveDeviceTrippingUnit)target.GetObject(existingId);
                        // A hash match alone is not enough; the full deep comparison, add-ons
                        // included, must agree before the existing object is reused and nothing
                        // new is added.
                        if (DeepEquals(thisAddOns, thatObject, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
                // No equivalent was found, so the object is created at one past target's highest
                // id.
                var newObject = new IfcProtectiveDeviceTrippingUnit(target, new IfcId(target.MaxIfcId() + 1), globalId, global_ownerHistory_2, global_name_3, global_description_4, global_objectType_5, global_objectPlacement_6, global_representation_7, global_tag_8, PredefinedType, contentHash);
                // The private constructor does not register, so the add must be done here, before
                // the mapping and add-on copy below refer to the new id.
                newObject.AddToDatabase();
                map.Add(IfcId, newObject.IfcId);
                // Add-ons are copied only after the map entry exists, and each is hooked to the
                // new id; ids that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// This type takes no action when asked to attach as an add-on; AddOnTo below likewise
        /// names no host object.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Requires the same guid and owner history on top of SameContent, so two objects with
        /// equal content but different identity are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                var thatObject = item as IfcProtectiveDeviceTrippingUnit;
                if (thatObject != null)
                {
                    if (GlobalId == thatObject.GlobalId
                     && OwnerHistory == thatObject.OwnerHistory)
                    {
                        return SameContent(thatObject);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Compares the same attributes that ComputeContentHash covers, so objects equal here also
        /// have equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var thatObject = item as IfcProtectiveDeviceTrippingUnit;
                if (thatObject != null)
                {
                    if (Name == thatObject.Name
                     && Description == thatObject.Description
                     && ObjectType == thatObject.ObjectType
                     && ObjectPlacement == thatObject.ObjectPlacement
                     && Representation == thatObject.Representation
                     && Tag == thatObject.Tag
                     && PredefinedType == thatObject.PredefinedType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// GlobalId and OwnerHistory are left out, so copies that differ only in identity or
        /// ownership hash alike.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The data tag is always added, and the enum byte only for a real value; for example,
            // two Null entries hash alike whatever enum value they carry.
            crc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Always empty, so this object never reports itself as hanging off another object.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed by the content it points to in
        /// Database rather than by its id, so equivalent objects at different ids in different
        /// databases can hash alike.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
    ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
    ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
    ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
    ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
    ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
    ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // An object with no entry in addOns, or a null addOns dictionary, passes null as its
            // add-on list to the set hash below.
            List<IfcId> addOnsObjects = (addOns != null && addOns.TryGetValue(IfcId, out var addOnsObj1)) ? addOnsObj1 : null;
            // The add-on objects are hashed as a set, so their order in the list does not change
            // the result.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsObjects, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Returns false at the first attribute that differs, in the same order DeepHash uses; each
        /// reference is followed into its own database, so the two objects can live in different
        /// databases.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item != null)
            {
                var otherElement = item as IfcProtectiveDeviceTrippingUnit;
                if (otherElement != null)
                {
    if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, otherElement.Database, otherElement.Name, itemAddOns))
    {
        return false;
    }

    if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, otherElement.Database, otherElement.Description, itemAddOns))
    {
        return false;
    }

    if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, otherElement.Database, otherElement.ObjectType, itemAddOns))
    {
        return false;
    }

    if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, otherElement.Database, otherElement.ObjectPlacement, itemAddOns))
    {
        return false;
    }

    if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, otherElement.Database, otherElement.Representation, itemAddOns))
    {
        return false;
    }

    if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, otherElement.Database, otherElement.Tag, itemAddOns))
    {
        return false;
    }

                    // The enum holds no reference and is compared directly; Data tag and Value
                    // must both match for equality.
                    if (PredefinedType != otherElement.PredefinedType) return false;
    // As in DeepHash, each side's add-on list falls back to null when it has no entry in its
    // dictionary.
    List<IfcId> addOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnsObj1)) ? addOnsObj1 : null;
    List<IfcId> otherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(otherElement.IfcId, out var otherOtherAddOnsObj1)) ? otherOtherAddOnsObj1 : null;
    // The add-ons are compared as sets, so two objects whose add-ons are equivalent but listed in
    // a different order still count as equal.
    return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, otherElement.Database, otherAddOns, itemAddOns, true);
                }
            }
            return false;
        }
    }
}
