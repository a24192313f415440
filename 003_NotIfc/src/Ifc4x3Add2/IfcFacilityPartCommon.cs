/*
 * Models an IFCFACILITYPARTCOMMON entity: all the facility attributes, plus UsageType inherited
 * from IfcFacilityPart and PredefinedType declared here. Objects are created through Spawn,
 * TryFacilityPartCommonFromIfcString or AddCopyTo. Each of those ends in the public constructor,
 * which computes the content hash, stores PredefinedType through the private constructor and then
 * registers the object in its database. ToString writes attributes in the parser's order, and the
 * equality, hash and deep comparison methods all treat UsageType and PredefinedType as two more
 * enum fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Because the class is sealed, the type test alone fixes the concrete class, and SameContent
    /// and DeepEquals here make no separate ClassId check.
    /// </summary>
    public sealed class IfcFacilityPartCommon : IfcFacilityPart
    {
        #region IFC CLASS ID

        /// <summary>
        /// Returns the tag that identifies this concrete class in the database.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFacilityPartCommon;
        }

        #endregion
        #region MEMBERS

        /// <summary>
        /// Predefined type of the facility part
        /// </summary>
        public readonly Entry<IfcFacilityPartCommonTypeEnum> PredefinedType;
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// The hash covers nine content fields, GlobalId and OwnerHistory excluded. AddToDatabase
        /// runs only after the private constructor has assigned PredefinedType, so the object is
        /// never registered with that field still unset.
        /// </summary>
        public IfcFacilityPartCommon(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcFacilityPartCommonTypeEnum> predefinedType_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private because the class is sealed and only the public constructor chains here.
        /// UsageType is handed to IfcFacilityPart, which stores it.
        /// </summary>
        private IfcFacilityPartCommon(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcFacilityPartCommonTypeEnum> predefinedType_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, contentHash)
        {
            // Assigned after the base chain finishes; the field is readonly, so this is its only
            // assignment.
            PredefinedType = predefinedType_11;
        }
        /// <summary>
        /// Creates a brand-new object under a fresh id; to keep an existing id, callers use the
        /// public constructor instead.
        /// </summary>
        public static IfcFacilityPartCommon Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcFacilityPartCommonTypeEnum> predefinedType_11)
        {
            // Throws on a guid that is already present, before any id is taken, so the database is
            // not changed.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcFacilityPartCommon.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The id is MaxIfcId() + 1; for example, a database whose highest id is 100 gives the
            // new object 101.
            return new IfcFacilityPartCommon(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11);
        }

        /// <summary>
        /// Reads positions 1 to 10 of data; position 0 is skipped because the global id is passed
        /// in as globalId_1. A field that fails to parse is logged with this object's id, becomes a
        /// Null entry and clears success, and reading goes on so that each bad field is reported.
        /// </summary>
        public static (bool, IfcBase) TryFacilityPartCommonFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // An index at or beyond data.Count reads as "$", the STEP unset marker, so a short
            // list leaves the trailing attributes unset and raises no error by itself.
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcElementCompositionEnum> compositionType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + s);
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            // Position 9 is UsageType, the attribute added by IfcFacilityPart. On failure it falls
            // back to IfcFacilityUsageEnum.NULL wrapped in a Null entry.
            s = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcFacilityUsageEnum> usageType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFacilityUsageEnum> from " + s);
                usageType_10 = new Entry<IfcFacilityUsageEnum>(DataEntry.Null, IfcFacilityUsageEnum.NULL);
            }
            // Position 10 is PredefinedType, the last attribute. With data.Count of 10 it reads
            // "$", so only the predefined type is left unset.
            s = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcFacilityPartCommonTypeEnum> predefinedType_11))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacilityPartCommon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFacilityPartCommonTypeEnum> from " + s);
                predefinedType_11 = new Entry<IfcFacilityPartCommonTypeEnum>(DataEntry.Null, IfcFacilityPartCommonTypeEnum.NULL);
            }
            // The object is constructed and registered whatever success holds, so a failed parse
            // still adds a partly Null instance to the database.
            return (success, new IfcFacilityPartCommon(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11));
        }

        #endregion

        #region OTHER

        public override string ToString()
        {
            // UsageType and PredefinedType are appended after CompositionType, matching parser
            // positions 9 and 10. Only Name, Description, ObjectType and LongName are given the
            // Database through SelectToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCFACILITYPARTCOMMON("
            		+ global::ImportIO.ToIfcString(GlobalId) + ","
            		+ ImportIO.ToIfcString(OwnerHistory) + ","
            		+ ImportIO.SelectToIfcString(Name, Database) + ","
            		+ ImportIO.SelectToIfcString(Description, Database) + ","
            		+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
            		+ ImportIO.ToIfcString(ObjectPlacement) + ","
            		+ ImportIO.ToIfcString(Representation) + ","
            		+ ImportIO.SelectToIfcString(LongName, Database) + ","
            		+ ImportIO.ToIfcString(CompositionType) + ","
            		+ ImportIO.ToIfcString(UsageType) + ","
            		+ ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Only id-valued entries, and the object's own id, are remapped through map. GlobalId and
        /// the three enum entries are copied as they stand.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> longName_8 = LongName.IfcIdCopy(map);
            // The public constructor registers the copy in other, so the returned instance needs
            // no further use.
            var _ = new IfcFacilityPartCommon(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, UsageType, PredefinedType);
        }

        #endregion

        #region EQUALITY OPERATIONS

        /// <summary>
        /// Identity fields first, then SameContent; two objects must agree on GlobalId,
        /// OwnerHistory and all nine content fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null && item is IfcFacilityPartCommon other
                && this.GlobalId == other.GlobalId
                && this.OwnerHistory == other.OwnerHistory
                && this.SameContent(other);
         }

        /// <summary>
        /// Two objects with different GlobalId or OwnerHistory can still match here, because only
        /// the nine content attributes are compared.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null && item is IfcFacilityPartCommon other
                && this.Name == other.Name
                && this.Description == other.Description
                && this.ObjectType == other.ObjectType
                && this.ObjectPlacement == other.ObjectPlacement
                && this.Representation == other.Representation
                && this.LongName == other.LongName
                && this.CompositionType == other.CompositionType
                && this.UsageType == other.UsageType
                && this.PredefinedType == other.PredefinedType;
         }

        /// <summary>
        /// The hash uses the same nine fields, in the same order, that SameContent compares. Each
        /// enum contributes its Data tag byte, plus a value byte only when the tag is
        /// DataEntry.Value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcFacilityPartCommonTypeEnum> predefinedType_11)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(longName_8);
            crc32.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value)
                crc32.Add((byte)compositionType_9.Value);
            // UsageType and PredefinedType follow the same tag-then-value pattern as
            // CompositionType. For example, a Null UsageType adds a single byte and skips the
            // value.
            crc32.Add((byte)usageType_10.Data);
            if (usageType_10.Data == DataEntry.Value)
                crc32.Add((byte)usageType_10.Value);
            crc32.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_11.Value);
            return crc32.Inverse;
        }
        /// <summary>
        /// Empty, so a common facility part never attaches itself to other objects as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Id-valued attributes are hashed through AddDeepHash with Database and the add-on map,
        /// and the three enums use the same tag-then-value bytes as ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, LongName, addOns);
            crc32.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value)
                crc32.Add((byte)CompositionType.Value);
            crc32.Add((byte)UsageType.Data);
            if (UsageType.Data == DataEntry.Value)
                crc32.Add((byte)UsageType.Value);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            // The add-on list is looked up by this object's IfcId and is null when the map is null
            // or has no entry for this id. Its set hash is added last.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOns_IfcId) ? addOns_IfcId : null, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Each object is resolved in its own database with its own add-on map, and the method
        /// returns false at the first attribute that differs.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is not IfcFacilityPartCommon item_) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_.Database, item_.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_.Database, item_.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_.Database, item_.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item_.Database, item_.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item_.Database, item_.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, item_.Database, item_.LongName, itemAddOns)) return false;
            // The three enum entries are compared by value, after the six reference-following
            // checks have passed.
            if (this.CompositionType != item_.CompositionType) return false;
            if (this.UsageType != item_.UsageType) return false;
            if (this.PredefinedType != item_.PredefinedType) return false;
            
            // Both add-on lists are looked up by each object's own IfcId. When a map is null or
            // lacks that id, null is passed for that side.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOns_IfcId) ? thisAddOns_IfcId : null, thisAddOns, item_.Database, itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out List<IfcId> itemAddOns_IfcId) ? itemAddOns_IfcId : null, itemAddOns, true);
        }
        #endregion
    }
}
