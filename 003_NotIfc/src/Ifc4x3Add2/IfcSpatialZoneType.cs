/*
 * Models a spatial zone type entity that adds a predefined-type enumeration and a LongName
 * reference to the inherited element-type fields. Spawn, the string parser and AddCopyTo all build
 * instances through the public constructor, which hashes every field except GlobalId and
 * OwnerHistory and then adds the entity to its database. The two list fields are handled
 * differently throughout: HasPropertySets goes through the ExpressSet variants of the comparison
 * and hashing helpers and RepresentationMaps through the plain ones. A change to either must be
 * made alike in SameContent, ComputeContentHash, DeepHash and DeepEquals so that hashes and
 * comparisons keep agreeing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Has to match IFC names")]
    public sealed class IfcSpatialZoneType : IfcSpatialElementType
    {
        /// <summary>
        /// Both fields are declared here rather than in the base, so each method below that
        /// serialises, copies, hashes or compares must handle them itself, and LongName is appended
        /// to ReferencedIfcIds by hand.
        /// </summary>
        public readonly Entry<IfcSpatialZoneTypeEnum> PredefinedType;
        public readonly Entry<IfcId> LongName;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSpatialZoneType;
        }
        
        /// <summary>
        /// Do not use. Call <seealso cref="IfcSpatialZoneType.Spawn"/> instead.
        /// </summary>
        public IfcSpatialZoneType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11))
        {
            // Runs after the chained private constructor has set PredefinedType and LongName, so
            // the entity is added to the database with all fields assigned.
            AddToDatabase();
        }
        
        /// <summary>
        /// Do not use. Call <seealso cref="IfcSpatialZoneType.Spawn"/> instead.
        /// </summary>
        private IfcSpatialZoneType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
            LongName = longName_11;
        }
        
        /// <summary>
        /// Creates an entity of this type and assigns it to given database
        /// </summary>
        public static IfcSpatialZoneType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
        {
            // Creation fails with an exception when the GUID is already present in the database,
            // instead of adding a duplicate.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception($"{nameof(IfcSpatialZoneType)}.Spawn : database already contains guid {globalId_1.IfcGuid}");

            // The id is one past the database's current maximum, for example 100 when MaxIfcId
            // returns 99.
            return new IfcSpatialZoneType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11);
        }

        /// <summary>
        /// Parses attributes 1 to 10 from data, leaving index 0 unread because the decoded GUID is
        /// passed in separately. A field that fails to parse is logged as an error, given a Null
        /// entry and clears ok, yet the entity is still constructed and added to the database.
        /// </summary>
        public static (bool,IfcBase) TrySpatialZoneTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            string s;
            // A record shorter than eleven items is padded with "$": with six items, indexes 6 to
            // 10 are all read as "$".
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                // Collection fields fall back to a Null-flagged entry wrapping
                // ImportIO.EmptyIfcIdCollection instead of IfcId.Null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSpatialZoneTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum> from {s}");
                predefinedType_10 = new Entry<IfcSpatialZoneTypeEnum>(DataEntry.Null, IfcSpatialZoneTypeEnum.NULL);
            }
            // LongName is read last, after PredefinedType, and ToString writes them in that same
            // order; the two must stay aligned for a written record to parse back into the same
            // fields.
            s = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_11))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcSpatialZoneType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                longName_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Returned together with ok so a caller can keep the partly parsed entity while still
            // learning that some field fell back to Null.
            return (ok, new IfcSpatialZoneType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11));
        }

        public override string ToString()
        {
            // Writes attributes in the order the parser reads them; reference fields written with
            // SelectToIfcString receive the database, while OwnerHistory, the two collections and
            // PredefinedType use the plain overload.
            return ImportIO.ToIfcString(IfcId) + "= IFCSPATIALZONETYPE(" + 
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + "," +
                ImportIO.SelectToIfcString(LongName, Database) + ");";
        }
        
        /// <summary>
        /// The base reports the inherited references; LongName is declared here, so its id is
        /// appended when the entry carries a value and that id is not null. An unset LongName, or
        /// one holding a null id, adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var p in base.ReferencedIfcIds())
                yield return p;
            if (LongName.Data == DataEntry.Value)
            {
                var v = LongName.Value;
                if (!v.IsNull)
                    yield return LongName.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing field, including the entity's own id and both collections, is
            // translated through IfcIdCopy with the same map; GlobalId and PredefinedType are
            // passed on as they are.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            var longName_11 = LongName.IfcIdCopy(map);
            // The public constructor recomputes the hash and adds the copy to the other database,
            // so the new object need not be kept.
            new IfcSpatialZoneType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, longName_11);
        }

        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcSpatialZoneType other))
                return false;

            // GlobalId and OwnerHistory are checked only here; SameContent and the content hash
            // both ignore them.
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;

            return SameContent(other);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcSpatialZoneType other))
                return false;

            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
            if (Tag != other.Tag) return false;
            if (ElementType != other.ElementType) return false;
            if (PredefinedType != other.PredefinedType) return false;
            if (LongName != other.LongName) return false;
            return true;
        }

        /// <summary>
        /// Folds in the fields SameContent compares, in the same order, with GlobalId and
        /// OwnerHistory left out.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
        {
            var r = new Crc32();
            ImportIO.Add(r, name_3);
            ImportIO.Add(r, description_4);
            ImportIO.Add(r, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(r, hasPropertySets_6);
            ImportExtensions.Add(r, representationMaps_7);
            ImportIO.Add(r, tag_8);
            ImportIO.Add(r, elementType_9);
            // The enum adds its flag byte, then its value byte only when set, so an unset type
            // contributes one byte and a set type two.
            r.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) r.Add((byte)predefinedType_10.Value);
            // LongName is hashed after the enum, matching its position in the constructor, the
            // parser and SameContent.
            ImportIO.Add(r, longName_11);
            return r.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returning no ids means this type attaches itself to no other entity as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        ///<inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Mirrors ComputeContentHash field by field but passes the database and add-on map
            // with each reference, then mixes in the hash of the type's own add-on set.
            var r = new Crc32();
            ImportDeepComparison.AddDeepHash(r, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ApplicableOccurrence, addOns);
            // HasPropertySets uses the ExpressSet variant here, in step with DeepEqualsExpressSet
            // in DeepEquals.
            ImportDeepComparison.AddDeepHashExpressSet(r, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ElementType, addOns);
            r.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) r.Add((byte)PredefinedType.Value);
            ImportDeepComparison.AddDeepHash(r, Database, LongName, addOns);
            List<IfcId> thisAddOns;
            // A null add-on map and an id absent from it both yield null for the entity's own
            // add-ons.
            var a = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
            r.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));
            return r.Inverse;
        }

        ///<inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcSpatialZoneType other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            // The enum is compared directly, while LongName, being a reference, goes through
            // DeepEquals like the inherited fields.
            if (PredefinedType != other.PredefinedType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, other.Database, other.LongName, itemAddOns)) return false;
            List<IfcId> a;
            // Each side looks up its add-ons in its own map under its own id, because the two
            // entities can belong to different databases.
            var a1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out a) ? a : null;
            List<IfcId> b;
            var b1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out b) ? b : null;
            // Reached only after every field has matched, so the comparison of the two add-on sets
            // decides the result.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a1, thisAddOns, other.Database, b1, itemAddOns, true);
        }
    }
}
