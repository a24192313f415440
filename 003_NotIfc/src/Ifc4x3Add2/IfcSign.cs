/*
 * Represents a sign element stored in an IfcDatabase, with a global id, an owner history, six
 * further references passed to the base class, and a sign-type enum. Creation is keyed by the
 * global id: Spawn refuses a GUID the database already holds, and otherwise it always creates a
 * new record without any content lookup. Import, copy and Spawn all go through the public
 * constructor, which computes the content hash and adds the object to the database. The content
 * hash, SameContent and the deep comparison all leave out the global id and owner history, while
 * SameData checks those two in addition to SameContent.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSign : IfcElementComponent
    {
        /// <summary>
        /// This is an enum value, not a reference. Copy, hashing and comparison therefore use it
        /// directly instead of mapping or resolving it.
        /// </summary>
        public readonly Entry<IfcSignTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcSign; }

        #region Constructors
        /// <summary>
        /// Constructor that adds the object to the database
        /// </summary>
        public IfcSign(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9
                  , ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
                  )
        {
            // Runs after the private constructor has set PredefinedType and the hash, so the
            // object is complete when the database receives it. Spawn depends on this call, since
            // it does not add the object itself.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor that does not add the object to the databse
        /// </summary>
        private IfcSign(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignTypeEnum> predefinedType_9
            , uint contentHash
            )
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
                  , contentHash
                  )
        {

            PredefinedType = predefinedType_9;
        }
        #endregion

        #region Spawn
        /// <summary>
        /// Checks the database for an object with the same attributes, it creates a new object otherwise.
        /// To avoid redundancy in the database, this method should always be used.
        /// If multiple inverses exist, the one with the smallest IfcId will be returned.
        /// </summary>
        public static IfcSign Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignTypeEnum> predefinedType_9)
        {
            // Duplicates are detected by GUID alone. An existing record with this GUID raises an
            // exception, and no content lookup is made, so two signs with equal content but
            // different GUIDs are both stored.
            var handle = db.GetIfcIdForGuid(globalId_1);
            if (handle.HasValue)
                throw new Exception("IfcSign.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the database's current maximum, for example 41 when the
            // highest is 40. The public constructor adds the object, so no separate AddToDatabase
            // call follows.
            var obj = new IfcSign(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return obj;
        }
        #endregion

        #region Import
        /// <summary>
        /// Assumes the string has no whitespace to the left and right.
        /// </summary>
        public static (bool success, IfcBase item) TrySignFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            // Parsing starts at position 1, because the GlobalId at position 0 is not parsed here
            // and arrives as the guid argument instead. Any missing position is read as "$".
            var element = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            // Each attribute that fails to parse is reported, marks the result as failed and is
            // replaced by a null entry. Parsing then continues, and the object is still created.
            if (!ImportIO.TryFromIfcString(element, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(element, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(element, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(element, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(element, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(element, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(element, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 8 < data.Count ? data[8] : "$";
            Entry<IfcSignTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(element, out predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSign " + id.ToIfcString()
                    + " : Cannot parse Entry<Ifc4x3Add2.IfcSignTypeEnum> from " + element);
                // For the enum, the fallback is a null entry holding IfcSignTypeEnum.NULL.
                predefinedType_9 = new Entry<IfcSignTypeEnum>(DataEntry.Null, IfcSignTypeEnum.NULL);
            }
            // The object is added under the given id and guid even if some attributes failed to
            // parse. The caller learns of failures only from success and the reported messages.
            var item = new IfcSign(database, id, guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9
                  );
            return (success, item);
        }
        #endregion

        #region ToIfcString
        public override string ToString() {
            // Attributes are written in position order. The name, description, object type and tag
            // go through SelectToIfcString with the database, and the others through ToIfcString.
            return IfcId.ToIfcString() + "= IFCSIGN(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
        }
        #endregion // ToIfcString

        #region ReferencedIds
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Returns exactly what the base class reports; PredefinedType is an enum and adds no
            // reference.
            return base.ReferencedIfcIds();
        }
        #endregion

        #region Map
        #region AddCopyTo
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This object's id and every reference attribute are translated through map. GlobalId
            // and PredefinedType are passed unchanged because they are values, not ids, so the
            // copy keeps the same GUID in other.
            var copy__IfcId = IfcId.IfcIdCopy(map);
            var copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
            var copy_Name = Name.IfcIdCopy(map);
            var copy_Description = Description.IfcIdCopy(map);
            var copy_ObjectType = ObjectType.IfcIdCopy(map);
            var copy_ObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            var copy_Representation = Representation.IfcIdCopy(map);
            var copy_Tag = Tag.IfcIdCopy(map);
            // Using constructor instead of spawn is faster, if all mapped Ids are correct.
            new IfcSign(other, copy__IfcId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ObjectType, copy_ObjectPlacement, copy_Representation, copy_Tag, PredefinedType);
        }
        #endregion
        #endregion

        #region SameData / SameContent
        public override bool SameData(IIfcBase item) {
            // Same data requires the same GUID and owner history in addition to same content. Two
            // records that differ only in GUID therefore share content but not data.
            if (!(item is IfcSign test)) return false;
            if (!(GlobalId == test.GlobalId)) return false;
            if (!(OwnerHistory == test.OwnerHistory)) return false;
            return SameContent(test);
        }
        public override bool SameContent(IIfcBase item) {
            if (!(item is IfcSign test)) return false;
            // Every attribute except GlobalId and OwnerHistory is compared with ==. These are the
            // same attributes that ComputeContentHash covers.
            if (!(Name == test.Name)) return false;
            if (!(Description == test.Description)) return false;
            if (!(ObjectType == test.ObjectType)) return false;
            if (!(ObjectPlacement == test.ObjectPlacement)) return false;
            if (!(Representation == test.Representation)) return false;
            if (!(Tag == test.Tag)) return false;
            if (!(PredefinedType == test.PredefinedType)) return false;
            return true;
        }
        #endregion

        #region IfcObject

        /// <summary>
        /// Compute the content hash of an object that is partially filled in. The static Spawn method uses this.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignTypeEnum> predefinedType_9)
        {
            // Computes CRC-32 over the seven attributes that SameContent compares, in the same
            // order. The id, GlobalId and OwnerHistory are left out.
            var hasher = new Crc32();
            ImportIO.Add(hasher, name_3);
            ImportIO.Add(hasher, description_4);
            ImportIO.Add(hasher, objectType_5);
            ImportIO.Add(hasher, objectPlacement_6);
            ImportIO.Add(hasher, representation_7);
            ImportIO.Add(hasher, tag_8);
            // The enum is hashed as its Data state byte, followed by its value as a byte only when
            // Data is Value. A set value adds two bytes and any other state adds one, so no value
            // byte is hashed for an entry that holds no value.
            hasher.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                hasher.Add((byte)predefinedType_9.Value);
            return hasher.Inverse;
        }


        #endregion // End IfcObject

        #region IfcProduct
        #endregion // End IfcProduct

        #region IfcElement
        #endregion // End IfcElement

        #region IfcElementComponent
        #endregion // End IfcElementComponent

        #region Deep comparison

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so a sign names no other object that it is an add-on of.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            // Deep hashing covers the same attributes as the content hash and also leaves out
            // GlobalId and OwnerHistory. The difference is that each reference is hashed through
            // ImportDeepComparison with Database and addOns rather than as a bare entry.
            ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
            // PredefinedType is hashed exactly as in ComputeContentHash, so the enum part agrees
            // between the two hashes.
            hasher.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hasher.Add((byte)PredefinedType.Value);
            // CallAsAddOn not used
            var thisAddOnList = addOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            // The add-on list under this object's id is hashed last. A null addOns map or a
            // missing entry yields a null list, which is still passed on.
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnList, addOns, true));
            return hasher.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item, or an item of another type, is never deeply equal. GlobalId and
            // OwnerHistory are not compared, so two signs with different GUIDs can still be deeply
            // equal.
            if (item == null) return false;
            if (!(item is IfcSign test)) return false;
            // Each reference is resolved in its own object's database with its own add-on map,
            // since the two signs may come from different databases.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, test.Database, test.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, test.Database, test.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, test.Database, test.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, test.Database, test.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, test.Database, test.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, test.Database, test.Tag, itemAddOns)) return false;
            // The enum needs no database lookup, so the two entries are compared directly.
            if (PredefinedType != test.PredefinedType) return false;
            // CallAsAddOn not used
            var thisAddOnList = thisAddOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            var itemAddOnList = itemAddOns?.TryGetValue(test.IfcId, out var l2) == true ? l2 : null;
            // Finally, each side's add-on list, looked up under its own id, is compared as an
            // express set. A missing map or entry gives null for that side.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, test.Database, itemAddOnList, itemAddOns, true);
        }

        #endregion
    }
}
