/*
 * Holds an IFC4 transport element type entity in an IfcDatabase, adding a PredefinedType enum
 * value to the attributes it inherits from IfcElementType. Instances are built in three ways, and
 * each one registers itself through the public constructor. Spawn checks that the guid is new and
 * takes the next free id. The token parser builds an object even when some tokens fail to parse.
 * ToString writes the entity back out as a STEP line. Copying into another database goes through
 * an old-to-new id map, and SpawnDeepCopyTo reuses an existing target object when its content hash
 * matches and DeepEquals agrees.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed entity type whose only own attribute is PredefinedType; every reference-valued
    /// attribute comes from the base class and is handled there, so only the enum needs special
    /// treatment in hashing, copying and comparison below.
    /// </summary>
    public sealed class IfcTransportElementType : IfcElementType
    {
        /// <summary>
        /// IfcClassId
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTransportElementType;
        }

        #region Attributes
        /* ENTITY IfcTransportElementType
ATTRIBUTES:
		PredefinedType : IfcTransportElementTypeEnum
*/

        /// <summary>
        /// Exportable attribute of IfcTransportElementType
        /// </summary>
        public readonly Entry<IfcTransportElementTypeEnum> PredefinedType;  // : IfcTransportElementTypeEnum,
        #endregion

        #region Constructors

        /// <summary>
        /// IfcTransportElementType constructor with attributes
        /// </summary>
        /// <param name="id">Ifc Key value</param>
        public IfcTransportElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration runs only after the chained private constructor has set PredefinedType
            // and the content hash. The private constructor itself never registers, which lets
            // SpawnDeepCopyTo build an unregistered probe object with a null database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed content hash and passes it to the base. SpawnDeepCopyTo
        /// computes the hash once and uses it for both the probe object and the object it finally
        /// creates.
        /// </summary>
        private IfcTransportElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            // ENTITY IfcTransportElementType
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Spawn IfcTransportElementType
        /// </summary>
        public static IfcTransportElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10)
        {
            // A non-null lookup means some object in db already carries this guid, so Spawn
            // refuses rather than create a second object with the same GlobalId.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            { throw new Exception("IfcTransportElementType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one past the current maximum: if the largest id in db is 41, this
            // object gets 42. The public constructor then adds it to db.
            return new IfcTransportElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// IfcTransportElementType constructor from string tokens.
        /// </summary>
        /// <param name="id">Ifc Key value</param>
        public static (bool worked, IfcBase @base) TryTransportElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // worked only ever flips from true to false. Parsing continues after a failure, so the
            // caller always receives an object, plus a flag saying whether every attribute parsed.
            bool worked = true;
            // Token 0 is not read here because the global id arrives separately as globalId_1, so
            // attribute tokens start at index 1. A missing token is treated as "$", the STEP unset
            // marker: with only 3 tokens, indexes 3 to 9 are all read as "$".
            string s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                // On a parse failure the error is reported through Messages.Handle and the
                // attribute becomes a Null entry. The constructor therefore always receives a
                // value for every parameter.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                // Collection attributes fall back to the shared ImportIO.EmptyIfcIdCollection
                // rather than a null collection, so later code that walks HasPropertySets can
                // still enumerate it.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcTransportElementTypeEnum> predefinedType_10))
            {
                worked = false;
                Messages.Handle(Messages.Type.Error, $"IfcTransportElementType {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcTransportElementTypeEnum> from {s}");
                // The enum fallback is the NULL member wrapped in a Null entry. ComputeContentHash
                // and DeepHash then add only the Data byte for it, with no value byte.
                predefinedType_10 = new Entry<IfcTransportElementTypeEnum>(DataEntry.Null, Ifc4.IfcTransportElementTypeEnum.NULL);
            }

            // This calls the public constructor, so even a partly failed parse is added to
            // database under the id supplied by the caller.
            return (worked, new IfcTransportElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        #endregion
        #region IO

        /// <summary>
        /// Convert to Ifc string
        /// </summary>
        public override string ToString()
        {
            // Attributes are written in the same order as the constructor parameters. Name,
            // Description, ApplicableOccurrence, Tag and ElementType are written through
            // SelectToIfcString with the owning Database, while OwnerHistory, the two collections
            // and the enum use plain ToIfcString.
            return this.IfcId.ToIfcString() + "= IFCTRANSPORTELEMENTTYPE(" +
        GlobalId.ToIfcString() + "," +
        OwnerHistory.ToIfcString() + "," +
        Name.SelectToIfcString(Database) + "," +
        Description.SelectToIfcString(Database) + "," +
        ApplicableOccurrence.SelectToIfcString(Database) + "," +
        HasPropertySets.ToIfcString() + "," +
        RepresentationMaps.ToIfcString() + "," +
        Tag.SelectToIfcString(Database) + "," +
        ElementType.SelectToIfcString(Database) + "," +
        PredefinedType.ToIfcString() + ");";
        }

        #endregion
        #region query

        /// <summary>
        /// collection of referenced IfcId
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and refers to no other object, so this type adds no
            // references beyond those the base reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Add content to map and other database.
        /// precondition : all IfcId references in this must be in map.key
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this object's own, is looked up in map, so the referenced
            // objects must already have been copied. GlobalId and PredefinedType are carried over
            // unchanged because they are not object references.
            IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
            // The public constructor registers the copy in other. map is only read here and is not
            // extended with this object.
            new IfcTransportElementType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Spawn deep copy of this and it's dependancies and append to map and (this)ToBeExtendedWithPost.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Once an object is in map it has already been copied or matched, so repeated or
            // shared references to it become no-ops.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced objects are spawned first, so that each returned entry holds a
                // target-database id rather than a source id.
                Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
                // The source guid is kept unless the target already uses it, in which case a fresh
                // one is taken from target.SpawnGuid().
                QGuid currentGuid = GlobalId;
                if (target.GetIfcIdForGuid(GlobalId) != null)
                {
                    currentGuid = target.SpawnGuid();
                }
                // The hash is computed from the translated target-side references, so it can be
                // compared with the stored hashes of objects already in target.
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // The probe uses a null database and IfcId.Null and never calls AddToDatabase, so
                // it serves only as a lookup key. ExistingIfcId returns candidate ids, or null
                // when none match.
                var equalsBase = target.ExistingIfcId(new IfcTransportElementType(null, IfcId.Null, currentGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
                if (equalsBase != null)
                {
                    // Candidates are tried in ascending id order, so when several target objects
                    // are deep-equal the lowest id is always the one chosen. The first match is
                    // recorded in map and nothing new is created.
                    foreach (IfcId itemId in equalsBase.OrderBy(x => x.Id))
                    {
                        IfcTransportElementType item = (IfcTransportElementType)target.GetObject(itemId);
                        if (this.DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, itemId);
                            return;
                        }
                    }
                }
                // No equal object exists, so a new one is made at MaxIfcId()+1 from the same hash.
                // Because it comes from the private constructor, it must be registered explicitly.
                IfcTransportElementType spawn = new IfcTransportElementType(target, new IfcId(target.MaxIfcId() + 1), currentGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
                spawn.AddToDatabase();

                // The mapping is stored before the add-ons are spawned. Any later SpawnDeepCopyTo
                // call for this source id during that work stops at the guard above.
                map.Add(IfcId, spawn.IfcId);
                // The source add-ons listed under this id are re-created against the new object by
                // passing spawn.IfcId as hookId. A null list, or ids that Database cannot resolve,
                // are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> tbepwAddOnIds))
                {
                    if (tbepwAddOnIds != null)
                    {
                        foreach (IfcBase item in tbepwAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Method to generate 'AddOn' objects e.g. IfcRelDefinesByProperties AddOn of single IfcPropertySet
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <summary>
        /// Attributes reference other objects or primitve attributes are the same.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Identity-level equality requires the same GlobalId and the same OwnerHistory entry
            // before the content is compared.
            if (item != null)
            {
                if (item is IfcTransportElementType other)
                {
                    if (GlobalId == other.GlobalId)
                    {
                        if (OwnerHistory == other.OwnerHistory)
                        {
                            return SameContent(other);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Attributes primitve attributes are the same.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // References are compared as stored entries and are not followed. HasPropertySets uses
            // the ExpressSet comparison, as it does in ComputeContentHash, DeepHash and
            // DeepEquals, so these checks stay consistent with one another.
            if (item != null)
            {
                if (item is IfcTransportElementType other)
                {
                    if (Name == other.Name)
                    {
                        if (Description == other.Description)
                        {
                            if (ApplicableOccurrence == other.ApplicableOccurrence)
                            {
                                if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
                                {
                                    if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
                                    {
                                        if (Tag == other.Tag)
                                        {
                                            if (ElementType == other.ElementType)
                                            {
                                                if (PredefinedType == other.PredefinedType)
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hash code computation from primitive attributes only
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10)
        {
            // GlobalId and OwnerHistory are not inputs here, so two objects that differ only in
            // those attributes get the same hash. SameContent ignores the same two attributes.
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The Data tag byte is always added, and the value byte only when Data is Value. This
            // way an unset entry and a set entry hash differently.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) { hash.Add((byte)predefinedType_10.Value); }
            return hash.Inverse;
        }


        /// <summary>
        /// Only IfcElement and IfcAnnotation can have AddOns.
        /// IfcElement.HasProperties and IfcElement.IsDefinedBy{IfcRelDefinesByProperties > RelatingPropertyDefinition}
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Does not include global Id
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // References are hashed by following them through Database with the add-on map, rather
            // than by their ids. OwnerHistory is left out, just as GlobalId is.
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {crc32.Add((byte)PredefinedType.Value); }
            List<IfcId> add;
            // add becomes null when there is no add-on dictionary or no entry for this id. The
            // add-on set is then hashed with its flag set to true, so attached add-ons change this
            // object's deep hash.
            if (addOns != null) { addOns.TryGetValue(IfcId, out add); }else { add = null; }
            crc32.Add(Database.DeepHashExpressSet(add,addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// compares without guid
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Each reference is compared by following it through its own database, so the two
            // objects may live in different IfcDatabase instances. The first mismatch returns
            // false, and PredefinedType is compared directly.
            if (item == null) { return false; }
            if (item is IfcTransportElementType other)
            {
                if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
                if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
                if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
                if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
                if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
                if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
                if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
                if (PredefinedType != other.PredefinedType) { return false; }

                // The add-on lists stay null when either dictionary is null or has no entry for
                // the object. The lists are then compared as a set, with the add-on flag set to
                // true.
                List<IfcId> thisAdd = null;
                List<IfcId> itemAdd = null;
                thisAddOns?.TryGetValue(this.IfcId, out thisAdd);
                itemAddOns?.TryGetValue(other.IfcId, out itemAdd);

                if (!Database.DeepEqualsExpressSet(thisAdd, thisAddOns, other.Database, itemAdd, itemAddOns, true)) { return false; };
                return true;
            }
            return false;
        }
        #endregion
    }
}
