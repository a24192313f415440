/*
 * Defines an imported IFC electric time control product and the record operations it needs:
 * building it from parsed STEP fields, writing it back as a STEP line, and copying it into another
 * database. Every record carries a CRC content hash over all fields except GlobalId and
 * OwnerHistory, and every constructor path computes it. SpawnDeepCopyTo works with
 * ComputeContentHash, ExistingIfcId, DeepHash and DeepEquals. It reuses a matching record already
 * in the target database and creates a new one only when no candidate is deeply equal. Add-on
 * records are keyed by owner IfcId in the addOns dictionaries and follow their owner through these
 * comparisons and copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds only the optional PredefinedType attribute to the eight inherited product fields; all
    /// references to other records are held as Entry&lt;IfcId&gt; values.
    /// </summary>
    public sealed class IfcElectricTimeControl : IfcFlowController
    {
        /*
        ENTITY IfcElectricTimeControl
         SUBTYPE OF (IfcFlowController);
            PredefinedType : OPTIONAL IfcElectricTimeControlTypeEnum;
        END_ENTITY;
        */

        public readonly Entry<IfcElectricTimeControlTypeEnum> PredefinedType;

        /// <summary>
        /// Reports the class tag that the database uses to identify records of this type.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcElectricTimeControl; }

        /// <summary>
        /// Public construction always registers the new record: it computes the content hash from
        /// the seven content fields and then calls AddToDatabase, so callers must not add it again.
        /// </summary>
        public IfcElectricTimeControl(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcElectricTimeControlTypeEnum> predefinedType_9
        ) : this(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9,
            ComputeContentHash(
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9)
            )
        {
            // Runs after the private constructor has set every field, including PredefinedType, so
            // the database sees a fully built record.
            AddToDatabase();
        }

        /// <summary>
        /// Builds the record without registering it, which lets SpawnDeepCopyTo create an
        /// unattached probe with a null database and delay AddToDatabase until it has chosen to
        /// keep a copy.
        /// </summary>
        private IfcElectricTimeControl(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcElectricTimeControlTypeEnum> predefinedType_9,
            uint contentHash
        ) : base(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            contentHash
            )
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a fresh record with the next free id, for example id 42 when MaxIfcId returns
        /// 41, and registers it through the public constructor.
        /// </summary>
        public static IfcElectricTimeControl Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcElectricTimeControlTypeEnum> predefinedType_9
        )
        {
            // A GUID may belong to only one record per database, so a duplicate throws instead of
            // creating a second record.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcElectricTimeControl.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcElectricTimeControl(db, new IfcId(db.MaxIfcId() + 1), 
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9
            );
        }

        /// <summary>
        /// Index 0 of data is skipped because the GlobalId is already parsed and passed in
        /// separately; fields one to eight map to the remaining attributes in STEP order.
        /// </summary>
        public static (bool, IfcBase) TryElectricTimeControlFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Any single field failure turns this false, but parsing continues so that every bad
            // field is reported and a record is still built.
            bool success = true;
            string str;
            // Fields missing from a short list read as "$", the STEP unset marker, so a list of
            // Count 8 leaves PredefinedType unset rather than failing.
            str = 1 < data.Count ? data[1] : "$";
            // On a parse failure the error is logged with the record id and the field falls back
            // to a null entry, and the same pattern repeats for each field below.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 8 < data.Count ? data[8] : "$";
            // The enum field falls back to a null entry holding
            // IfcElectricTimeControlTypeEnum.NULL, mirroring the IfcId fallback used above.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcElectricTimeControlTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcElectricTimeControlTypeEnum> from " + str); predefinedType_9 = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Null, IfcElectricTimeControlTypeEnum.NULL); }
            // Built with the public constructor, so even a partly failed parse is hashed and added
            // to the database; the flag tells the caller whether to trust it.
            return (success, new IfcElectricTimeControl(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9
            ));
        }

        public override string ToString()
        {
            // Emits the attributes in the same order the parser reads them; Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while the other
            // references are written directly.
            return IfcId.ToIfcString() + "= IFCELECTRICTIMECONTROL("
            + ((global::ImportIO.ToIfcString(GlobalId)) + ",")
            + ((ImportIO.ToIfcString(OwnerHistory)) + ",")
            + ((ImportIO.SelectToIfcString(Name, Database)) + ",")
            + ((ImportIO.SelectToIfcString(Description, Database)) + ",")
            + ((ImportIO.SelectToIfcString(ObjectType, Database)) + ",")
            + ((ImportIO.ToIfcString(ObjectPlacement)) + ",")
            + ((ImportIO.ToIfcString(Representation)) + ",")
            + ((ImportIO.SelectToIfcString(Tag, Database)) + ",")
            + ((ImportIO.ToIfcString(PredefinedType)) + ");")
            ;
        }

        /// <summary>
        /// Returns a new record with the same IfcId and GUID in which only placement and
        /// representation are replaced, and every other field is carried over unchanged.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Uses the public constructor, so the replacement is re-hashed over the new geometry
            // ids and passes through AddToDatabase under the existing IfcId.
            return new IfcElectricTimeControl(Database, IfcId, 
            GlobalId,
            OwnerHistory,
            Name,
            Description,
            ObjectType,
            new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
            new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
            Tag,
            PredefinedType
            );
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no references beyond the inherited ones, because PredefinedType is an enum and
            // not a record reference.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the record into other by translating its own id and every reference through map;
        /// GlobalId and PredefinedType are kept as they are, and the public constructor registers
        /// the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copy = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> OwnerHistory_c = NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> Name_c = NotIfc.ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> Description_c = NotIfc.ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> ObjectType_c = NotIfc.ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> ObjectPlacement_c = NotIfc.ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> Representation_c = NotIfc.ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> Tag_c = NotIfc.ImportExtensions.IfcIdCopy(Tag, map);

            new IfcElectricTimeControl(other, copy,
            GlobalId,
            OwnerHistory_c,
            Name_c,
            Description_c,
            ObjectType_c,
            ObjectPlacement_c,
            Representation_c,
            Tag_c,
            PredefinedType
            );
        }

        /// <summary>
        /// The map both records results and guards against repeat work: once a source id is mapped,
        /// later calls return at once, which also stops cycles between records that refer to each
        /// other.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            // References are spawned into the target first, so the copy and its hash refer to
            // target ids rather than source ids.
            Entry<IfcId> OwnerHistory_c = NotIfc.ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Name_c = NotIfc.ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Description_c = NotIfc.ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> ObjectType_c = NotIfc.ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> ObjectPlacement_c = NotIfc.ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Representation_c = NotIfc.ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Tag_c = NotIfc.ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
            // Keeps the GUID unless the target already uses it, in which case the target issues a
            // new one so that GUIDs stay unique there.
            QGuid globalId_c = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // The hash must be computed over the translated references, because candidates in the
            // target are hashed over target ids.
            uint contentHash_c = ComputeContentHash(
                Name_c,
                Description_c,
                ObjectType_c,
                ObjectPlacement_c,
                Representation_c,
                Tag_c,
                PredefinedType);
            // The probe has no database and is never added anywhere; it exists only so the target
            // can look up records that share its content.
            IEnumerable<IfcId> canidates = target.ExistingIfcId(new IfcElectricTimeControl(null, IfcId.Null, globalId_c, OwnerHistory_c, Name_c, Description_c, ObjectType_c, ObjectPlacement_c, Representation_c, Tag_c, PredefinedType, contentHash_c));
            if (canidates != null)
            {
                // Candidates are tried in ascending id order, so when several match, the lowest id
                // is reused every time.
                foreach (IfcId canId in canidates.OrderBy(x => x.Id))
                {
                    var can = (IfcElectricTimeControl)target.GetObject(canId);
                    // A hash match alone is not enough, so DeepEquals compares referenced content
                    // and add-on sets across the two databases before a candidate is reused.
                    if (DeepEquals(thisAddOns, can, targetAddOns, callAsAddOn: false))
                    {
                        // A reused record is mapped and returned without copying add-ons, since
                        // the deep comparison has already matched the add-ons on both sides.
                        map.Add(IfcId, canId);
                        return;
                    }
                }
            }
            // No equal record exists, so the copy takes the next free target id and keeps the hash
            // already computed.
            var cpy = new IfcElectricTimeControl(target, new IfcId(target.MaxIfcId() + 1), globalId_c, OwnerHistory_c, Name_c, Description_c, ObjectType_c, ObjectPlacement_c, Representation_c, Tag_c, PredefinedType, contentHash_c);
            cpy.AddToDatabase();
            // The mapping is recorded before add-ons are spawned so that any add-on referring back
            // to this record resolves to the new copy.
            map.Add(IfcId, cpy.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList))
            {
                if (thisAddOnsList != null)
                {
                    foreach (var addOnId in thisAddOnsList)
                    {
                        var addOnItem = Database.GetObject(addOnId);
                        // Each add-on hooks itself onto the copy's id; ids that no longer resolve
                        // in the source database are skipped.
                        addOnItem?.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, cpy.IfcId);
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // This type never attaches itself to another record, so there is nothing to copy when
            // it appears as an add-on.
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcElectricTimeControl itemx)
            {
                // Identity check: it also requires the same GUID and owner history, unlike
                // SameContent.
                return GlobalId == itemx.GlobalId &&
                    OwnerHistory == itemx.OwnerHistory &&
                    SameContent(itemx);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcElectricTimeControl itemx)
            {
                // Compares raw entries and ids, so records in different databases compare equal
                // only if their ids happen to match; DeepEquals covers cross-database comparison.
                return Name == itemx.Name &&
                    Description == itemx.Description &&
                    ObjectType == itemx.ObjectType &&
                    ObjectPlacement == itemx.ObjectPlacement &&
                    Representation == itemx.Representation &&
                    Tag == itemx.Tag &&
                    PredefinedType == itemx.PredefinedType;
            }
            return false;
        }

        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcElectricTimeControlTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The presence flag is hashed before the value, so an unset PredefinedType adds one
            // byte and a set one adds two, which keeps the two cases from being confused.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_9.Value);
            }
            // The returned value matches what SpawnDeepCopyTo passes to the private constructor
            // for the probe and the copy.
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no owners, which agrees with SpawnAddOnTo doing nothing.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, it hashes referenced records through their own deep content
        /// instead of their ids, so equal structures in different databases hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            // A record with no add-on list, or a null addOns dictionary, hashes its add-on set as
            // null.
            List<IfcId> elementOf = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l1) ? l1 : null;
            // Adds the hash of the add-on set, so two records that differ only in their attached
            // add-ons get different deep hashes.
            crc.Add(Database.DeepHashExpressSet(elementOf, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares field by field and stops at the first difference, resolving each reference in
        /// its own database and comparing PredefinedType directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcElectricTimeControl itemx)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, itemx.Database, itemx.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, itemx.Database, itemx.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, itemx.Database, itemx.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, itemx.Database, itemx.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, itemx.Database, itemx.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, itemx.Database, itemx.Tag, itemAddOns)) return false;
            if (PredefinedType != itemx.PredefinedType) return false;
            // Looks up each side's add-on list by its own id in its own dictionary, since the two
            // records usually have different ids.
            List<IfcId> l1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList) ? thisAddOnList : null;
            List<IfcId> l2 = itemAddOns != null && itemAddOns.TryGetValue(itemx.IfcId, out List<IfcId> itemAddOnList) ? itemAddOnList : null;
            // The final test compares the two add-on lists as sets, so list order does not matter
            // and a missing list is passed as null.
            return Database.DeepEqualsExpressSet(l1, thisAddOns, itemx.Database, l2, itemAddOns, true);
        }
    }
}
