/*
 * Represents an IFC window entity that lives in an IfcDatabase and supports parsing, writing,
 * copying, comparing and hashing. Every construction path goes through the public constructor.
 * That constructor computes a CRC32 content hash over all attributes except GlobalId and
 * OwnerHistory, delegates to the private constructor to assign the fields, and then registers the
 * object with the database. TryWindowFromIfcString builds an instance from a list of STEP
 * attribute strings, and ToString writes the attributes back out in the same order. SameData and
 * SameContent compare stored ids and values directly. DeepHash and DeepEquals instead follow
 * referenced entities through the database and fold in any inverse add-ons from the supplied maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

#nullable enable
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcWindow : IfcBuiltElement
    {
        /// <summary>
        /// Entry wraps each value together with a DataEntry state. The value is only read when the
        /// state is DataEntry.Value. When parsing fails, the two doubles fall back to a Null entry
        /// holding 0.
        /// </summary>
        public readonly Entry<double> OverallHeight;
        public readonly Entry<double> OverallWidth;
        public readonly Entry<IfcWindowTypeEnum> PredefinedType;
        public readonly Entry<IfcWindowTypePartitioningEnum> PartitioningType;
        /// <summary>
        /// This is an id reference rather than a value. It is therefore remapped by AddCopyTo,
        /// reported by ReferencedIfcIds, and written with SelectToIfcString so the referenced item
        /// is resolved through the database.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedPartitioningType;
        public override IfcClassId ClassId() => IfcClassId.IfcWindow;
        
        /// <summary>
        /// The content hash is computed from the incoming arguments before delegating. The chained
        /// constructor, including the base chain, finishes assigning every field before this body
        /// runs, so AddToDatabase registers a fully initialised object.
        /// </summary>
        public IfcWindow(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13) : this(database,  id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the hash that the public constructor has already computed and only assigns fields.
        /// In the code shown it is reached solely through the public constructor, so it never
        /// registers the object itself.
        /// </summary>
        private IfcWindow(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13, uint contentHash)  : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.OverallHeight = overallHeight_9;
            this.OverallWidth = overallWidth_10;
            this.PredefinedType = predefinedType_11;
            this.PartitioningType = partitioningType_12;
            this.UserDefinedPartitioningType = userDefinedPartitioningType_13;
        }
        
        /// <summary>
        /// Creates a brand-new window with the next free id. For example, if MaxIfcId() returns 41,
        /// the new window gets id 42. The public constructor then adds it to db.
        /// </summary>
        public static IfcWindow Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13)
        {
            // A GlobalId may appear only once per database, so a duplicate throws before any id is
            // allocated or any object is created.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception($"IfcWindow.Spawn : database already contains guid {globalId_1.IfcGuid}");
            return new IfcWindow(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13);
        }

        /// <summary>
        /// The guid and id arrive separately, so the list is read from index 1 onward: data[1] is
        /// OwnerHistory, and data[12] is UserDefinedPartitioningType. The result is always a
        /// constructed and registered window, even when parsing fails. The bool reports whether
        /// every attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TryWindowFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Once any attribute fails, this stays false, but parsing carries on so that every bad
            // attribute gets its own error message.
            var success = true;
            // A list shorter than the attribute count is not an error by itself. Each missing
            // trailing position is parsed as if it held the STEP unset marker $.
            var attribute_2 = 1 < data.Count ? data[1] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_2, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_2}");
                // Substituting a Null entry lets the window still be built, so a single malformed
                // attribute does not drop the whole entity.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_3 = 2 < data.Count ? data[2] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_3, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_3}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_4 = 3 < data.Count ? data[3] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_4, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_4}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_5 = 4 < data.Count ? data[4] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_5, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_5}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_6 = 5 < data.Count ? data[5] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_6, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_6}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_7 = 6 < data.Count ? data[6] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_7, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_7}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_8 = 7 < data.Count ? data[7] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_8, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_8}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var attribute_9 = 8 < data.Count ? data[8] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_9, out Entry<double> overallHeight_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {attribute_9}");
                // A failed double becomes a Null entry carrying 0. The hash and equality checks
                // see this as a different entry from a real 0 only if Entry's comparison takes the
                // Data state into account.
                overallHeight_9 = new Entry<double>(DataEntry.Null, 0);
            }
            var attribute_10 = 9 < data.Count ? data[9] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_10, out Entry<double> overallWidth_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {attribute_10}");
                overallWidth_10 = new Entry<double>(DataEntry.Null, 0);
            }
            var attribute_11 = 10 < data.Count ? data[10] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_11, out Entry<Ifc4x3Add2.IfcWindowTypeEnum> predefinedType_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcWindowTypeEnum> from {attribute_11}");
                // Enum fallbacks use the enum's NULL member alongside DataEntry.Null, so the value
                // is never left uninitialised.
                predefinedType_11 = new Entry<Ifc4x3Add2.IfcWindowTypeEnum>(DataEntry.Null, IfcWindowTypeEnum.NULL);
            }
            var attribute_12 = 11 < data.Count ? data[11] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_12, out Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum> partitioningType_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum> from {attribute_12}");
                partitioningType_12 = new Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum>(DataEntry.Null, IfcWindowTypePartitioningEnum.NULL);
            }
            var attribute_13 = 12 < data.Count ? data[12] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(attribute_13, out Entry<IfcId> userDefinedPartitioningType_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcWindow {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_13}");
                userDefinedPartitioningType_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Goes through the public constructor, which hashes the attributes and adds the object
            // to database whether or not success is true.
            var obj = new IfcWindow(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13);
            return (success, obj);
        }

        /// <summary>
        /// Writes the attributes in the same positional order that TryWindowFromIfcString reads
        /// them. Keep the two in step, because reordering either one breaks round-tripping.
        /// </summary>
        public override string ToString() =>
              ImportIO.ToIfcString(IfcId) + "= IFCWINDOW("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ObjectType, Database) + ","
            + ImportIO.ToIfcString(ObjectPlacement) + ","
            + ImportIO.ToIfcString(Representation) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.ToIfcString(OverallHeight) + ","
            + ImportIO.ToIfcString(OverallWidth) + ","
            + ImportIO.ToIfcString(PredefinedType) + ","
            + ImportIO.ToIfcString(PartitioningType) + ","
            + ImportIO.SelectToIfcString(UserDefinedPartitioningType, Database) + ");";

        /// <summary>
        /// Yields the references collected by the base class, then adds the one extra reference
        /// this class introduces. The doubles and enums hold no ids, so they are not listed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            {
                // An entry that is unset, or not in the Value state, is treated as IfcId.Null, so
                // only a real reference is yielded.
                var id = UserDefinedPartitioningType.Data == DataEntry.Value ? UserDefinedPartitioningType.Value : IfcId.Null;
                if (!id.IsNull)
                    yield return UserDefinedPartitioningType.Value;
            }
        }

        /// <summary>
        /// Rebuilds this window inside other. Each id-valued attribute, and the window's own id, is
        /// translated through map. The doubles and enums are passed on as they are because they
        /// reference nothing. GlobalId is kept, so the copy shares its guid with the source.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newOwnerHistory = OwnerHistory .IfcIdCopy(map);
            var newName = Name .IfcIdCopy(map);
            var newDescription = Description .IfcIdCopy(map);
            var newObjectType = ObjectType .IfcIdCopy(map);
            var newObjectPlacement = ObjectPlacement .IfcIdCopy(map);
            var newRepresentation = Representation .IfcIdCopy(map);
            var newTag = Tag .IfcIdCopy(map);
            var newUserDefinedPartitioningType = UserDefinedPartitioningType .IfcIdCopy(map);
            // The public constructor recomputes the content hash for the remapped ids and
            // registers the copy with other.
            new IfcWindow(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, OverallHeight, OverallWidth, PredefinedType, PartitioningType, newUserDefinedPartitioningType);
        }

        /// <summary>
        /// The comparison is split into two parts: identity, meaning GlobalId and OwnerHistory, is
        /// checked here, and everything else is delegated to SameContent. This mirrors the fields
        /// that ComputeContentHash leaves out.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (item is IfcWindow obj && GlobalId == obj.GlobalId && OwnerHistory == obj.OwnerHistory)
                return SameContent(obj);
            return false;
        }

        public override bool SameContent(IIfcBase? item)
        {
            // Id-valued attributes are compared as raw ids, not by what they point to. Two windows
            // in different databases can therefore differ here even when DeepEquals would find
            // them equal.
            if (item is IfcWindow obj && Name == obj.Name && Description == obj.Description && ObjectType == obj.ObjectType && ObjectPlacement == obj.ObjectPlacement && Representation == obj.Representation && Tag == obj.Tag && OverallHeight == obj.OverallHeight && OverallWidth == obj.OverallWidth && PredefinedType == obj.PredefinedType && PartitioningType == obj.PartitioningType && UserDefinedPartitioningType == obj.UserDefinedPartitioningType)
                return true;
            return false;
        }
        
        // ContentHashCode everything expect globalId, ownerHistory
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<Ifc4x3Add2.IfcWindowTypeEnum> predefinedType_11, Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13)
        {
            // The order in which fields are added fixes the hash value. Reordering these calls
            // changes every stored content hash.
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add(overallHeight_9);
            crc.Add(overallWidth_10);
            // Enums are hashed as their state byte first, and their value byte only when a value
            // is present. For example, a Null entry contributes only its state byte, so whatever
            // its value field holds cannot alter the hash.
            crc.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_11.Value);
            crc.Add((byte)partitioningType_12.Data);
            if (partitioningType_12.Data == DataEntry.Value)
                crc.Add((byte)partitioningType_12.Value);
            crc.Add(userDefinedPartitioningType_13);
            return crc.Inverse;
        }

        /// <summary>
        /// Yields no ids, so this entity does not attach itself to any other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Produces a structural hash. Id-valued attributes are hashed through AddDeepHash against
        /// Database rather than by id number, while doubles and enums are hashed directly. GlobalId
        /// and OwnerHistory are left out, as they are in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add(OverallHeight);
            crc.Add(OverallWidth);
            // Enums use the same state-then-value encoding as ComputeContentHash, so a Null enum's
            // value field never influences the result.
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            crc.Add((byte)PartitioningType.Data);
            if (PartitioningType.Data == DataEntry.Value)
                crc.Add((byte)PartitioningType.Value);
            crc.AddDeepHash(Database, UserDefinedPartitioningType, addOns);
            List<IfcId>? inverseAdds = null;
            // Inverse add-ons are looked up under this window's own id. If addOns is null or has
            // no entry for it, null is passed on to DeepHashExpressSet.
            var inversehashsum = (addOns != null && addOns.TryGetValue(IfcId, out inverseAdds)) ? inverseAdds : null;
            crc.Add(Database.DeepHashExpressSet(inversehashsum, addOns, true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Checks fields in the same order that DeepHash hashes them, stopping at the first
        /// difference. Id references are compared across the two databases with
        /// Database.DeepEquals, while scalars and enums are compared as entries.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // A null item or an item of another entity type never counts as equal.
            if (item == null)
                return false;
            if (!(item is IfcWindow obj))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, obj.Database, obj.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, obj.Database, obj.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, obj.Database, obj.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, obj.Database, obj.Tag, itemAddOns))
                return false;
            if (OverallHeight != obj.OverallHeight)
                return false;
            if (OverallWidth != obj.OverallWidth)
                return false;
            if (PredefinedType != obj.PredefinedType)
                return false;
            if (PartitioningType != obj.PartitioningType)
                return false;
            if (!Database.DeepEquals(UserDefinedPartitioningType, thisAddOns, obj.Database, obj.UserDefinedPartitioningType, itemAddOns))
                return false;
            List<IfcId>? thisInverseAdds = null;
            // Each side looks up its inverse add-ons in its own map under its own id. The two sets
            // may therefore come from different databases, and either side may be null when its
            // map lacks an entry.
            var thishashsumInverse = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisInverseAdds)) ? thisInverseAdds : null;
            List<IfcId>? itemInverseAdds = null;
            var itemhashsumInverse = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out itemInverseAdds)) ? itemInverseAdds : null;
            return Database.DeepEqualsExpressSet(thishashsumInverse, thisAddOns, obj.Database, itemhashsumInverse, itemAddOns, true);
        }
    }
}
