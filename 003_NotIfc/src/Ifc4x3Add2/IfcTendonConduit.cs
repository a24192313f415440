/*
 * Models a tendon conduit entity stored in an IfcDatabase. Spawn creates one,
 * TryTendonConduitFromIfcString rebuilds one from the parsed fields of a STEP line, ToString
 * writes it back, and AddCopyTo moves it into another database. Every creation path ends in the
 * public constructor, which computes a content hash from all attributes except GlobalId and
 * OwnerHistory and then calls AddToDatabase. The same attribute list, in the same order, drives
 * ComputeContentHash, SameContent, DeepHash and DeepEquals, so adding or reordering an attribute
 * means editing all four along with the parser and ToString.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Adds only PredefinedType to what IfcReinforcingElement holds; the other nine attributes pass
    /// straight to the base constructor.
    /// </summary>
    public sealed class IfcTendonConduit : IfcReinforcingElement {
        public override IfcClassId ClassId () { return IfcClassId.IfcTendonConduit; }

        /// <summary>
        /// Optional: its Data flag tells whether a value is present, and only in that case is Value
        /// fed into either hash.
        /// </summary>
        public readonly Entry<IfcTendonConduitTypeEnum> PredefinedType; //optional

        /// <summary>
        /// Computes the content hash from the arguments before the private constructor runs, then
        /// registers the finished object with AddToDatabase; Spawn, the parser and AddCopyTo all
        /// come through here.
        /// </summary>
        public IfcTendonConduit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Receives the precomputed hash so the base class gets it at construction; this
        /// constructor does not call AddToDatabase itself.
        /// </summary>
        private IfcTendonConduit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash) {
            PredefinedType = predefinedType_10; 
        }

        /// <summary>
        /// Rejects a GlobalId the database already maps to an id, then takes the next id above the
        /// current maximum: with MaxIfcId() returning 41, the new entity gets id 42.
        /// </summary>
        public static IfcTendonConduit Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcTendonConduit.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcTendonConduit(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes 2 to 10 from data[1] through data[9]; data[0] is not read because the
        /// GlobalId arrives already parsed. A position past the end of the list is read as "$", so
        /// a list of 5 strings makes attributes 6 to 10 parse from "$". A failed parse logs an
        /// error, leaves that attribute null and clears isValid, but parsing goes on and the object
        /// is still built, so the caller must check the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryTendonConduitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            var isValid = true;
            var data_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(data_2, out Entry<IfcId> ownerHistory_2))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_2);
                // The null fallback lets the constructor still receive every argument after a
                // failed parse.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> name_3))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data_4, out Entry<IfcId> description_4))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data_5, out Entry<IfcId> objectType_5))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_5);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_6 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(data_6, out Entry<IfcId> objectPlacement_6))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_6);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_7 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(data_7, out Entry<IfcId> representation_7))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_7);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_8 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(data_8, out Entry<IfcId> tag_8))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_9 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(data_9, out Entry<IfcId> steelGrade_9))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_9);
                steelGrade_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_10 = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(data_10, out Entry<IfcTendonConduitTypeEnum> predefinedType_10))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduit) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<Ifc4x3Add2.IfcTendonConduitTypeEnum>" + " from " + data_10);
                // With a Null flag, the content hash adds only the flag byte and skips this NULL
                // value.
                predefinedType_10 = new Entry<IfcTendonConduitTypeEnum>(DataEntry.Null, IfcTendonConduitTypeEnum.NULL);
            }
            // Built even when isValid is false, so the object has already passed through
            // AddToDatabase by the time the caller sees the flag.
            return (isValid, new IfcTendonConduit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the attributes in schema order as one STEP instance line; select-typed
            // attributes go through SelectToIfcString with Database, while plain references and
            // the enum use ToIfcString.
            return "" + (this.IfcId.ToIfcString() + "= IFCTENDONCONDUIT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + SteelGrade.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");");
        }

        /// <summary>
        /// PredefinedType holds no entity reference, so nothing is added to the base list.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

/// <summary>
/// Translates this object's id and each reference through map, keeps GlobalId and PredefinedType
/// unchanged, and lets the public constructor register the copy in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
var nId = SharedExtensions.IfcIdCopy(this.IfcId, map);
var nOwnerHistory = OwnerHistory.IfcIdCopy(map);
var nName = Name.IfcIdCopy(map);
var nDescription = Description.IfcIdCopy(map);
var nObjectType = ObjectType.IfcIdCopy(map);
var nObjectPlacement = ObjectPlacement.IfcIdCopy(map);
var nRepresentation = Representation.IfcIdCopy(map);
var nTag = Tag.IfcIdCopy(map);
var nSteelGrade = SteelGrade.IfcIdCopy(map);
var newItem = new IfcTendonConduit(other, nId, GlobalId, nOwnerHistory, nName, nDescription, nObjectType, nObjectPlacement, nRepresentation, nTag, nSteelGrade, PredefinedType);        }

        /// <summary>
        /// Checks GlobalId and OwnerHistory here and leaves the rest to SameContent; any failed
        /// condition in the nested ifs falls through to false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is IfcTendonConduit other)
            if (GlobalId == other.GlobalId)
            if (OwnerHistory == other.OwnerHistory)
            return SameContent(other);
            return false;
        }

        /// <summary>
        /// Checks exactly the attributes fed to ComputeContentHash, so two objects that pass here
        /// also share a content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item is IfcTendonConduit other) {
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ObjectType != other.ObjectType) return false;
            if (ObjectPlacement != other.ObjectPlacement) return false;
            if (Representation != other.Representation) return false;
            if (Tag != other.Tag) return false;
            if (SteelGrade != other.SteelGrade) return false;
            if (PredefinedType != other.PredefinedType) return false;
            return true; }
            return false;
        }

        /// <summary>
        /// The order of the Add calls defines the hash value, so reordering them changes every
        /// computed hash. For the enum, a byte for the Data flag is always added and a second byte
        /// for the value only when Data is Value, so an absent PredefinedType adds one byte.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10) {
            var check = new Obtevia.Crc32();
            ImportIO.Add(check, name_3);
            ImportIO.Add(check, description_4);
            ImportIO.Add(check, objectType_5);
            ImportIO.Add(check, objectPlacement_6);
            ImportIO.Add(check, representation_7);
            ImportIO.Add(check, tag_8);
            ImportIO.Add(check, steelGrade_9);
            check.Add((byte)(predefinedType_10.Data));
            if (predefinedType_10.Data == DataEntry.Value)
                check.Add((byte)(predefinedType_10.Value));
            return check.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this entity is not treated as an add-on of any other.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike the content hash, this follows each reference into Database so that referenced
        /// entities contribute their own content; the attribute order matches DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var check = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, SteelGrade, addOns);
            check.Add((byte)(PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value)
            check.Add((byte)(PredefinedType.Value));
            // Items listed under this object's own id in addOns are folded in; when addOns is null
            // or has no entry, null is passed on.
            var usedBy = (addOns != null && addOns.TryGetValue(IfcId, out var us)) ? us : null;
            // Added after the attributes so attached items change the hash; DeepEquals compares
            // the same lists as its final step.
            check.Add(SharedDeepComparison.DeepHashExpressSet(Database, usedBy, addOns, true));
            return check.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across two databases in the same order as DeepHash and
        /// stops at the first difference; the enum is compared directly because it holds no
        /// reference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcTendonConduit other)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SteelGrade, thisAddOns, (IfcDataStorage)other.Database, other.SteelGrade, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            // Each side looks up its add-ons under its own id, since the two objects can have
            // different ids in their databases.
            var thisUsedBy = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_us)) ? this_us : null;
            var otherUsedBy = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var item_us)) ? item_us : null;
            // The final result compares the two add-on lists, with the same true argument that
            // DeepHash passes.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisUsedBy, thisAddOns, other.Database, otherUsedBy, itemAddOns, true);
        }
    }
}
