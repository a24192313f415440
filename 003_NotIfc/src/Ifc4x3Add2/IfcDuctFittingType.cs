/*
 * Models one duct-fitting type record in an IfcDatabase with the same life cycle as the occurrence
 * class: parsed from text fields, written back as a line, copied into another database, and
 * compared shallowly or deeply. Beyond single references it carries two id collections,
 * HasPropertySets and RepresentationMaps, and treats them differently throughout: the first goes
 * through the ExpressSet variant of each hashing and comparison helper, the second through the
 * plain variant. Every construction path ends in the public constructor, which hashes content and
 * registers the object, so both parsing and copying add records to a database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDuctFittingType : IfcFlowFittingType
    {
        /// <summary>
        /// Held as an entry so an unset value can be stored; only when its Data part is Value does
        /// the enum value reach any hash.
        /// </summary>
        public readonly Entry<IfcDuctFittingTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcDuctFittingType;

        /// <summary>
        /// The hash covers every attribute except GlobalId and OwnerHistory, matching what
        /// SameContent compares; each collection enters it through the helper SameContent uses for
        /// it.
        /// </summary>
        public IfcDuctFittingType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcDuctFittingTypeEnum> predefinedType)
            : this(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType, ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType))
        {
            // Runs after the chained private constructor has assigned PredefinedType, so
            // registration always sees a fully set object.
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields only and does not register; the public constructor is its only caller and
        /// passes in the precomputed hash.
        /// </summary>
        private IfcDuctFittingType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcDuctFittingTypeEnum> predefinedType, uint contentHash)
            : base(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, contentHash)
        {
            PredefinedType = predefinedType;
        }

        public static IfcDuctFittingType Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcDuctFittingTypeEnum> predefinedType)
        {
            // A guid already present in db raises an exception rather than creating a duplicate
            // record.
            if (db.GetIfcIdForGuid(globalId).HasValue) throw new Exception("IfcDuctFittingType.Spawn : database already contains guid " + globalId.IfcGuid);
            // The id is one past the current maximum: a database whose highest id is 99 gives this
            // record 100.
            return new IfcDuctFittingType(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
        }

        /// <summary>
        /// Index 0 is skipped because the global id is passed in already parsed; indices 1 to 9 map
        /// to the attributes in the order ToString writes them.
        /// </summary>
        public static (bool success, IfcBase result) TryDuctFittingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            var success = true;
            // Missing trailing fields read as "$", the STEP unset marker: a list of 7 items fills
            // indices 7, 8 and 9 from "$".
            var dataString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory))
            {
                success = false;
                // Failures are logged and recorded in success but do not stop parsing, so every
                // bad field in one record is reported in a single pass.
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> applicableOccurrence))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                applicableOccurrence = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
                // A collection that fails to parse becomes a Null entry holding
                // ImportIO.EmptyIfcIdCollection, the collection counterpart of the IfcId.Null used
                // for single references.
                hasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> representationMaps))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
                representationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> elementType))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                elementType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcDuctFittingTypeEnum> predefinedType))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum> from " + dataString);
                predefinedType = new Entry<IfcDuctFittingTypeEnum>(DataEntry.Null, IfcDuctFittingTypeEnum.NULL);
            }
            // Construction and registration happen even when success is false; the flag is the
            // only sign that Null entries replaced bad fields.
            return (success, new IfcDuctFittingType(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType));
        }

        /// <summary>
        /// Field order here must match the parser's indices; both collections use plain
        /// ToIfcString, while the attributes written with SelectToIfcString also receive Database
        /// so their text can depend on the referenced record.
        /// </summary>
        public override string ToString() => (IfcId.ToIfcString() + "= IFCDUCTFITTINGTYPE(" +
            global::ImportIO.ToIfcString(GlobalId) + "," + //0
            ImportIO.ToIfcString(OwnerHistory) + "," + //1
            ImportIO.SelectToIfcString(Name, Database) + "," + //2
            ImportIO.SelectToIfcString(Description, Database) + "," + //3
            ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + //4
            ImportIO.ToIfcString(HasPropertySets) + "," + //5
            ImportIO.ToIfcString(RepresentationMaps) + "," + //6
            ImportIO.SelectToIfcString(Tag, Database) + "," + //7
            ImportIO.SelectToIfcString(ElementType, Database) + "," + //8
            ImportIO.ToIfcString(PredefinedType) + ");"); //9

        /// <summary>
        /// PredefinedType is an enum and the collections are base-class attributes, so nothing is
        /// added to the base list of references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Translates the record's own id, every single reference and both collections through the
        /// same map, keeps GlobalId and copies PredefinedType unchanged; the public constructor
        /// then registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets = HasPropertySets.IfcIdCopy(map);
            var representationMaps = RepresentationMaps.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            var elementType = ElementType.IfcIdCopy(map);
            var predefinedType = PredefinedType;
            new IfcDuctFittingType(other, id, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
        }

        /// <summary>
        /// Adds equal GlobalId and OwnerHistory to the checks SameContent makes.
        /// </summary>
        public override bool SameData(IIfcBase item) => item is IfcDuctFittingType d && GlobalId == d.GlobalId && OwnerHistory == d.OwnerHistory && SameContent(d);

        /// <summary>
        /// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
        /// ContentEquals, the same pairing ComputeContentHash uses with AddExpressSet and Add;
        /// changing one side without the other would let records compare equal yet hash
        /// differently.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcDuctFittingType d && Name == d.Name && Description == d.Description && ApplicableOccurrence == d.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(d.HasPropertySets) && RepresentationMaps.ContentEquals(d.RepresentationMaps) && Tag == d.Tag && ElementType == d.ElementType && PredefinedType == d.PredefinedType;

        /// <summary>
        /// Order of the Add calls is part of the hash value: moving one changes the hash of every
        /// record of this type.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcDuctFittingTypeEnum> predefinedType)
        {
            var digest = new Crc32();
            digest.Add(name); //0
            digest.Add(description); //1
            digest.Add(applicableOccurrence); //2
            digest.AddExpressSet(hasPropertySets); //3
            digest.Add(representationMaps); //4
            digest.Add(tag); //5
            digest.Add(elementType); //6
            // Data is hashed on its own first, so a Null entry and a Value entry differ even when
            // their enum values match.
            digest.Add((byte)predefinedType.Data); //7
            // The enum value is added only for a real value, so two unset entries hash alike
            // whatever enum value they carry.
            if (predefinedType.Data == DataEntry.Value) digest.Add((byte)predefinedType.Value); //7
            return digest.Inverse;
        }

        // IIfcAddOns
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes referenced records instead of ids, attribute by attribute in the order DeepEquals
        /// checks them, then mixes in this id's add-on records; GlobalId and OwnerHistory are left
        /// out, as in DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var digest = new Crc32();
            ImportDeepComparison.AddDeepHash(digest, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, ApplicableOccurrence, addOns);
            // Uses the ExpressSet helper for HasPropertySets, matching DeepEqualsExpressSet in
            // DeepEquals, so records judged deeply equal also hash alike.
            ImportDeepComparison.AddDeepHashExpressSet(digest, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, ElementType, addOns);
            digest.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) digest.Add((byte)PredefinedType.Value);
            // A null addOns dictionary, or one with no entry for this id, passes null as the
            // add-on list.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
            digest.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return digest.Inverse;
        }

        /// <summary>
        /// Returns false at the first attribute that differs, comparing referenced records across
        /// the two databases; only PredefinedType is compared by value.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDuctFittingType i)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
            // HasPropertySets goes through DeepEqualsExpressSet while RepresentationMaps goes
            // through plain DeepEquals, mirroring the split in DeepHash.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
            if (PredefinedType != i.PredefinedType) return false;
            // Each record's add-on list comes from its own dictionary under its own id, since the
            // two records can sit in different databases under different ids.
            var thisAddOnsForThisId = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
            var itemAddOnsForItemId = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var itemAddOnIds) ? itemAddOnIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsForThisId, thisAddOns, i.Database, itemAddOnsForItemId, itemAddOns, true);
        }
    }
}
