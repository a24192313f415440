/*
 * Models a spatial zone entity whose only field beyond the inherited spatial-element fields is a
 * predefined-type enumeration. Instances come from Spawn, which picks a fresh id, from the string
 * parser, which rebuilds one per parsed record, or from AddCopyTo, which rebuilds one in another
 * database. All three go through the public constructor, which computes a content hash over every
 * field except GlobalId and OwnerHistory before adding the entity to its database. SameData and
 * SameContent compare fields directly, while DeepHash and DeepEquals pass the database and add-on
 * maps to shared helpers for each reference field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Has to match IFC names")]
    public sealed class IfcSpatialZone : IfcSpatialElement
    {
        /// <summary>
        /// Enumeration value together with its set/unset flag; it is stored in this class rather
        /// than the base, so the members below that serialise, copy, hash or compare fields each
        /// handle it by hand.
        /// </summary>
        public readonly Entry<IfcSpatialZoneTypeEnum> PredefinedType;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSpatialZone;
        }
        
        /// <summary>
        /// Do not use. Call <seealso cref="IfcSpatialZone.Spawn"/> instead.
        /// </summary>
        public IfcSpatialZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcSpatialZoneTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9))
        {
            // The chained private constructor has already stored PredefinedType and handed the
            // hash to the base by the time this body runs, so the entity has all its fields
            // assigned when it is added to the database.
            AddToDatabase();
        }
        
        /// <summary>
        /// Do not use. Call <seealso cref="IfcSpatialZone.Spawn"/> instead.
        /// </summary>
        private IfcSpatialZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcSpatialZoneTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        
        /// <summary>
        /// Creates an entity of this type and assigns it to given database
        /// </summary>
        public static IfcSpatialZone Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcSpatialZoneTypeEnum> predefinedType_9)
        {
            // A GlobalId already known to the database aborts creation with an exception instead
            // of producing a second entity with the same GUID.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception($"{nameof(IfcSpatialZone)}.Spawn : database already contains guid {globalId_1.IfcGuid}");

            // The new id is one above the current maximum: if MaxIfcId returns 41, the zone gets
            // id 42.
            return new IfcSpatialZone(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9);
        }

        /// <summary>
        /// Rebuilds a zone from its attribute strings; data[0] is never read here because the GUID
        /// arrives already decoded as globalId_1. A field that fails to parse is reported through
        /// Messages, replaced by a Null entry and clears ok, so parsing carries on and the entity
        /// is still constructed and added to the database; callers must check the returned flag to
        /// learn whether any field was lost.
        /// </summary>
        public static (bool, IfcBase) TrySpatialZoneFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            string s;
            // A list shorter than the attribute count is padded with "$": with three items,
            // indexes 3 to 8 are all read as "$".
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                // Each failed reference field falls back to a Null-flagged entry holding
                // IfcId.Null, so the constructor receives an unset attribute rather than nothing.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSpatialZoneTypeEnum> predefinedType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum> from {s}");
                // The enum fallback pairs the Null flag with IfcSpatialZoneTypeEnum.NULL, in the
                // same way reference fields pair it with IfcId.Null.
                predefinedType_9 = new Entry<IfcSpatialZoneTypeEnum>(DataEntry.Null, IfcSpatialZoneTypeEnum.NULL);
            }
            return (ok, new IfcSpatialZone(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9));
        }

        /// <summary>
        /// Emits one record in the order the parser reads: GlobalId, OwnerHistory, the six
        /// inherited fields, then PredefinedType. Name, Description, ObjectType and LongName go
        /// through SelectToIfcString with the database, while OwnerHistory, ObjectPlacement and
        /// Representation use the plain overload.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSPATIALZONE(" + 
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(LongName, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }
        
        /// <summary>
        /// PredefinedType holds no id, so the zone adds nothing to the references its base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var p in base.ReferencedIfcIds())
                yield return p;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The zone's own id and every reference field go through IfcIdCopy with the same map;
            // GlobalId and PredefinedType hold no ids and are passed on unchanged.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var longName_8 = LongName.IfcIdCopy(map);
            // The public constructor recomputes the content hash and adds the copy to the other
            // database, so the new object is not kept in a variable.
            new IfcSpatialZone(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcSpatialZone other))
                return false;

            // Identity fields are checked here and not in SameContent, so two zones with different
            // GUIDs or owner histories can still have the same content.
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;

            return SameContent(other);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcSpatialZone other))
                return false;

            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ObjectType != other.ObjectType) return false;
            if (ObjectPlacement != other.ObjectPlacement) return false;
            if (Representation != other.Representation) return false;
            if (LongName != other.LongName) return false;
            if (PredefinedType != other.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// Covers exactly the fields SameContent compares, in declaration order, leaving out
        /// GlobalId and OwnerHistory.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcSpatialZoneTypeEnum> predefinedType_9)
        {
            var r = new Crc32();
            ImportIO.Add(r, name_3);
            ImportIO.Add(r, description_4);
            ImportIO.Add(r, objectType_5);
            ImportIO.Add(r, objectPlacement_6);
            ImportIO.Add(r, representation_7);
            ImportIO.Add(r, longName_8);
            // The enum is folded in as its flag byte and, only when a value is present, its value
            // byte: an unset type contributes one byte and a set type two.
            r.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) r.Add((byte)predefinedType_9.Value);
            return r.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty sequence means this zone attaches itself to no other entity as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        ///<inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Follows the same field order as ComputeContentHash, but each reference field is
            // passed with the database and add-on map instead of being hashed as a bare entry.
            var r = new Crc32();
            ImportDeepComparison.AddDeepHash(r, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, LongName, addOns);
            r.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) r.Add((byte)PredefinedType.Value);
            List<IfcId> thisAddOns;
            // The zone's own add-on list is looked up by its IfcId; a null map and a missing key
            // both give null, which is what DeepHashExpressSet then receives.
            var a = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
            r.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));
            return r.Inverse;
        }

        ///<inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcSpatialZone other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, other.Database, other.LongName, itemAddOns)) return false;
            // PredefinedType is compared directly because it is an enumeration with no referenced
            // entity to follow.
            if (PredefinedType != other.PredefinedType) return false;
            List<IfcId> a;
            // Each side's add-on list is looked up in its own map under its own id, since the two
            // zones can belong to different databases.
            var a1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out a) ? a : null;
            List<IfcId> b;
            var b1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out b) ? b : null;
            // Reached only when every field has matched, so the result is decided by whether the
            // two add-on sets compare equal.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a1, thisAddOns, other.Database, b1, itemAddOns, true);
        }
    }
}
