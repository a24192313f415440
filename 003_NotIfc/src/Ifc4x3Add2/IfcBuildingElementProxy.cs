/*
 * Holds one building element proxy record inside an IfcDatabase. It extends the base built-element
 * attributes with a predefined-type enum entry. Spawn and the STEP parser both build the record
 * through the public constructor, which computes a content hash and then calls AddToDatabase once
 * the object is fully set. ToString writes the attributes back in the order the parser reads them.
 * Equality comes at three depths: SameData includes GlobalId and OwnerHistory, SameContent leaves
 * them out, and DeepHash/DeepEquals compare referenced entities and add-on lists through their
 * databases.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBuildingElementProxy : IfcBuiltElement
    {
        /// <summary>
        /// Compared with plain equality and hashed as its Data byte, followed by its value byte
        /// only when Data is Value.
        /// </summary>
        public readonly Entry<IfcBuildingElementProxyTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementProxy; }

        /// <summary>
        /// The hash covers attributes 3 to 9, matching the fields SameContent compares.
        /// AddToDatabase is called only after base construction and PredefinedType assignment have
        /// finished.
        /// </summary>
        public IfcBuildingElementProxy(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9
        )
            : this(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
            )
        { AddToDatabase(); }

        /// <summary>
        /// The precomputed hash arrives here because it has to be ready as an argument to the base
        /// constructor.
        /// </summary>
        private IfcBuildingElementProxy(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9, uint contentHash
        )
            : base(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash
            )
        { this.PredefinedType = predefinedType_9; }



        #region Spawning

        public static IfcBuildingElementProxy Spawn(
            IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9
        )
        {
            // Fails with an exception when the GlobalId is already in use. Otherwise the record
            // gets MaxIfcId() + 1, for example 101 when the highest id is 100.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBuildingElementProxy.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else return new IfcBuildingElementProxy(
                db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9
            );
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Reads attributes from data indexes 1 to 8, since the GlobalId at index 0 is passed in
        /// already parsed. Each field that cannot be parsed is reported, reset to a Null entry and
        /// clears parseSuccess, but the record is still created and added.
        /// </summary>
        public static (bool, IfcBase) TryBuildingElementProxyFromIfcString(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data
        )
        {
            string s;
            Boolean parseSuccess = true;

            // Indexes past the end of data read as "$", so a line with fewer attributes gives
            // unset trailing fields.
            s = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(s, out objectType_5)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(s, out objectPlacement_6)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (6 < data.Count) ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(s, out representation_7)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (8 < data.Count) ? data[8] : "$";
            Entry<Ifc4x3Add2.IfcBuildingElementProxyTypeEnum> predefinedType_9;
            // The enum fallback is DataEntry.Null with the NULL member, so only the Data byte is
            // hashed for it.
            if (!ImportIO.TryFromIfcString(s, out predefinedType_9)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementProxy " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcBuildingElementProxyTypeEnum> from " + s); predefinedType_9 = new Entry<Ifc4x3Add2.IfcBuildingElementProxyTypeEnum>(DataEntry.Null, IfcBuildingElementProxyTypeEnum.NULL); }

            // Built with the public constructor, so the record is added to the database whatever
            // parseSuccess is.
            return (parseSuccess, new IfcBuildingElementProxy(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9
            ));
        }

        /// <summary>
        /// Keeps the parser's attribute order. ObjectPlacement and Representation are written with
        /// plain ToIfcString, while the attributes that may hold select values use
        /// SelectToIfcString with the Database.
        /// </summary>
        public override String ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCBUILDINGELEMENTPROXY(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                ObjectPlacement.ToIfcString() + "," +
                Representation.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
        }
        #endregion

        #region IIfcBase

        /// <summary>
        /// Nothing is added to the base list, because the enum attribute refers to no record.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Remaps the record's own id and each id entry through map, and keeps GlobalId and
        /// PredefinedType unchanged. The public constructor adds the copy to other; the new object
        /// is not returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId new_id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = this.ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = this.Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
            new IfcBuildingElementProxy(
                other, new_id, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType
            );
        }

        /// <summary>
        /// Compares the identity fields here and leaves the rest to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var a = item as IfcBuildingElementProxy;
            if (a == null) return false;
            if (GlobalId != a.GlobalId) return false;
            if (OwnerHistory != a.OwnerHistory) return false;
            return this.SameContent(a);
        }

        /// <summary>
        /// Every field uses plain entry equality, since this type has no collection attributes. The
        /// fields checked must stay the same as those fed to ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var a = item as IfcBuildingElementProxy;
            if (a == null) return false;
            if (Name != a.Name) return false;
            if (Description != a.Description) return false;
            if (ObjectType != a.ObjectType) return false;
            if (ObjectPlacement != a.ObjectPlacement) return false;
            if (Representation != a.Representation) return false;
            if (Tag != a.Tag) return false;
            if (PredefinedType != a.PredefinedType) return false;

            return true;
        }

        /// <summary>
        /// Feeds the six id entries in declaration order, then the enum's Data byte and, only when
        /// it is set, its value byte.
        /// </summary>
        static private uint ComputeContentHash(
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9
        )
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();

            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// This type never attaches to another record as an add-on, so the list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes what each reference points to in Database, so equal content under different ids
        /// hashes alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();

            crc.AddDeepHash(Database, this.Name, addOns);
            crc.AddDeepHash(Database, this.Description, addOns);
            crc.AddDeepHash(Database, this.ObjectType, addOns);
            crc.AddDeepHash(Database, this.ObjectPlacement, addOns);
            crc.AddDeepHash(Database, this.Representation, addOns);
            crc.AddDeepHash(Database, this.Tag, addOns);
            crc.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
            // The add-ons registered for this id are hashed last as a set; null is passed when
            // there are none or addOns is null.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(
                Database,
                (addOns != null && addOns.TryGetValue(this.IfcId, out var a)) ? a : null,
                addOns, true)
            );

            return crc.Inverse;
        }

        /// <summary>
        /// Resolves each side's references in its own database, then compares PredefinedType
        /// directly. This follows the same field order as DeepHash.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            var a = item as IfcBuildingElementProxy;
            if (a == null) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, a.Database, a.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, a.Database, a.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, a.Database, a.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
            if (this.PredefinedType != a.PredefinedType) return false;
            // Both sides' add-on lists are compared as sets. A missing dictionary or entry on
            // either side is passed as null.
            if (!SharedDeepComparison.DeepEqualsExpressSet(
                this.Database,
                (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var i1)) ? i1 : null,
                thisAddOns,
                a.Database,
                (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var i2)) ? i2 : null,
                itemAddOns, true)
            ) return false;

            return true;
        }

        #endregion
    }
}
