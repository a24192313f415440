/*
 * Models a built element that carries a predefined type enum on top of the inherited identity,
 * reference and text attributes. New devices come from Spawn, which refuses a global id already in
 * the database, from the attribute-list parser, or from AddCopyTo. The public constructor computes
 * a content hash over every attribute except the global id and owner history, and registers the
 * object. The comparison methods all draw the same line: identity fields count only for SameData,
 * while content checks cover the remaining attributes plus the predefined type. Deep comparison
 * also folds in any add-on sets keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMooringDevice : IfcBuiltElement
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMooringDevice;
        }

        public readonly Entry<IfcMooringDeviceTypeEnum> PredefinedType;

        /// <summary>
        /// Hash input starts at the name, leaving out the global id and owner history, so two
        /// devices that differ only in identity share a content hash.
        /// </summary>
        public IfcMooringDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMooringDeviceTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        private IfcMooringDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMooringDeviceTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }


        public static IfcMooringDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMooringDeviceTypeEnum> predefinedType_9)
        {
            // A device is keyed by its global id, so a repeated guid throws rather than returning
            // the existing object. Otherwise the device takes the next id after the current
            // maximum, and the public constructor registers it.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcMooringDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcMooringDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }




        /// <summary>
        /// The global id arrives as its own argument, so attributes are read from indexes 1 to 8 in
        /// schema order, and any index past the end is read as "$", the unset marker. Each field
        /// that fails to parse is logged and replaced by a null entry. The device is still built
        /// and registered, and the returned flag is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryMooringDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool valid = true;
            string s;
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            // The enum field falls back to a null data tag with IfcMooringDeviceTypeEnum.NULL, the
            // same shape as the reference fallbacks above.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcMooringDeviceTypeEnum> predefinedType_9))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDevice {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum> from {s}");
                predefinedType_9 = new Entry<IfcMooringDeviceTypeEnum>(DataEntry.Null, IfcMooringDeviceTypeEnum.NULL);
            }
            return (valid, new IfcMooringDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Name, Description, ObjectType and Tag go through SelectToIfcString with the
            // database, and the other fields through plain ToIfcString. The field order matches
            // the parser's index order, so a written line reads back into the same attributes.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCMOORINGDEVICE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so the inherited references are the
            // complete set.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every reference attribute is remapped through map, while GlobalId and PredefinedType are
        /// copied unchanged, so the copy in other keeps the same guid.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idx = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var s = new IfcMooringDevice(other, idx, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // Adds the identity fields to the content check, e.g. two devices with equal content
            // but different guids are SameContent but not SameData.
            return item is IfcMooringDevice obj && GlobalId == obj.GlobalId && OwnerHistory == obj.OwnerHistory && SameContent(obj);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcMooringDevice obj && Name == obj.Name && Description == obj.Description && ObjectType == obj.ObjectType && ObjectPlacement == obj.ObjectPlacement && Representation == obj.Representation && Tag == obj.Tag && PredefinedType == obj.PredefinedType;
        }

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMooringDeviceTypeEnum> predefinedType_9)
        {
            var bw = new Crc32();
            ImportIO.Add(bw, name_3);
            ImportIO.Add(bw, description_4);
            ImportIO.Add(bw, objectType_5);
            ImportIO.Add(bw, objectPlacement_6);
            ImportIO.Add(bw, representation_7);
            ImportIO.Add(bw, tag_8);
            // The data tag is hashed first and the enum value only when a value is present, so
            // entries without a value contribute their data tag alone.
            bw.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) bw.Add((byte)predefinedType_9.Value);
            return bw.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Mirrors ComputeContentHash field for field but follows references through
            // AddDeepHash, then mixes in the hash of any add-on set registered for this id; the
            // global id and owner history stay out.
            var bw = new Crc32();
            bw.AddDeepHash(Database, Name, addOns);
            bw.AddDeepHash(Database, Description, addOns);
            bw.AddDeepHash(Database, ObjectType, addOns);
            bw.AddDeepHash(Database, ObjectPlacement, addOns);
            bw.AddDeepHash(Database, Representation, addOns);
            bw.AddDeepHash(Database, Tag, addOns);
            bw.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) bw.Add((byte)PredefinedType.Value);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var aos) ? aos : null;
            bw.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return bw.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks the same fields in the same order as DeepHash and returns false at the first
            // difference. References are compared through their targets in each database, while
            // PredefinedType is compared directly because it holds no reference.
            if (item == null) return false;
            if (!(item is IfcMooringDevice o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            if (PredefinedType != o.PredefinedType) return false;
            // A side with no add-on list recorded for its id passes null to the set comparison.
            var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aos) ? aos : null;
            var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var aos2) ? aos2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, o.Database, itemAddOns2, itemAddOns, true)) return false;
            return true;
        }
    }
}
