/*
 * Defines two entity classes that live in an IfcDatabase: a valve type that carries a GlobalId, an
 * owner history and further attributes, and a vector made of an orientation reference and a
 * magnitude. Objects come into being in one of three ways: parsed from split text fields by the
 * Try…FromIfcString methods, created with Spawn, or copied into another database by AddCopyTo. The
 * public constructors compute a CRC32 content hash of the non-identity attributes and then
 * register the object through AddToDatabase. ToString writes an object back as one text line in
 * the order the parser reads it. SameContent and ComputeContentHash cover the same attributes,
 * while DeepHash and DeepEquals follow referenced ids through the Database and also take in the
 * add-on list stored under the object's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;
using ImportIO = NotIfc.ImportExtensions;

namespace NotIfc.@Ifc4x3Add2
{
    /// <summary>
    /// Valve type entity. On top of the inherited attributes it adds only PredefinedType, an enum
    /// value that holds no id and so adds nothing to the referenced ids.
    /// </summary>
    public sealed class IfcValveType : IfcFlowControllerType
    {
        /// <summary>
        /// Wrapped in Entry so that a null marker (DataEntry.Null) can be told apart from a real
        /// enum value. Both hashing and output depend on that distinction.
        /// </summary>
        public readonly Entry<IfcValveTypeEnum> PredefinedType;

        #region Constructors/Destructors
        public override IfcClassId ClassId() => IfcClassId.IfcValveType;

        /// <summary>
        /// Computes the content hash first so that the private constructor receives a finished
        /// hash, then registers the fully built object in the database.
        /// </summary>
        public IfcValveType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Does not register anything, so an object built only through this constructor is in no
        /// database.
        /// </summary>
        private IfcValveType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new valve type with the next free id; for example, when MaxIfcId() returns 41
        /// the object gets id 42. Unlike IfcVector.Spawn it does not look for an object with equal
        /// content. The GlobalId must be unique, and a duplicate throws before anything is added.
        /// </summary>
        public static IfcValveType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcValveType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // Goes through the public constructor, so the new object is added to db here.
            return new IfcValveType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Builds a valve type from attribute strings that are already split. data[0] is the
        /// GlobalId slot, which arrives already parsed as globalId_1, so parsing starts at index 1.
        /// Missing trailing fields read as "$"; with data.Count of 5, indices 5 to 9 become "$". A
        /// field that fails to parse is logged, replaced by a null entry and turns Success to
        /// false, but the object is still constructed and registered.
        /// </summary>
        public static (bool Success, IfcBase Result) TryValveTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string p; bool r = true;
            p = + 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> ownerHistory_2)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = + 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_3)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = + 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> description_4)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = + 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> applicableOccurrence_5)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Collection fallbacks use the shared empty collection rather than a null reference,
            // so the entry's Value is never null even after a parse failure.
            p = + 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            p = + 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            p = + 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> tag_8)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = + 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> elementType_9)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // An enum that fails to parse falls back to the NULL member with a Null marker, which
            // ComputeContentHash then hashes as the marker byte alone.
            p = + 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcValveTypeEnum> predefinedType_10)) { r = false; Messages.Handle(Messages.Type.Error, "IfcValveType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcValveTypeEnum> from " + p);predefinedType_10 = new Entry<IfcValveTypeEnum>(DataEntry.Null, IfcValveTypeEnum.NULL); }
            return (r, new IfcValveType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Writes one text line: the id, "= IFCVALVETYPE(", the ten attributes in the same order
        /// the parser reads data[0..9], then ");". Select-typed attributes go through
        /// SelectToIfcString together with the Database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCVALVETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Adds nothing beyond the base list, because PredefinedType holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var val in base.ReferencedIfcIds()) { yield return val; }
        }

        /// <summary>
        /// Recreates the object in other with every id attribute translated through map. GlobalId
        /// and PredefinedType are carried over unchanged. The public constructor registers the copy
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
            new IfcValveType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Identity check: GlobalId and OwnerHistory must both agree before the content comparison
        /// runs at all.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcValveType other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory) return SameContent(other);
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, which is the same set that
        /// ComputeContentHash covers. HasPropertySets uses the express-set comparison and
        /// RepresentationMaps the plain one, matching AddExpressSet and Add in the hash so that
        /// equal content gives equal hashes. Ids are compared as ids; the objects they point to are
        /// not followed.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcValveType other && Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType) return true;
            return false;
        }

        /// <summary>
        /// CRC32 over the content attributes. The enum is hashed as its Data marker byte, followed
        /// by the enum value as a byte only when it holds a value, so a null entry never mixes in a
        /// leftover value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc32.Add((byte)predefinedType_10.Value);
            }
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns no ids, so a valve type is never attached as an add-on to another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Works like ComputeContentHash, but follows each referenced id through Database and
        /// hashes the target instead of the id number, so equal structures with different ids can
        /// hash alike. The add-on list recorded under this IfcId is hashed as a set and added last;
        /// when addOns is null or has no entry, null is passed in its place.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn = false)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc32.Add((byte)PredefinedType.Value);
            }
            var o = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, o, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field and returns false at the first mismatch. PredefinedType
        /// is compared directly because it holds no reference. Finally, the add-on lists looked up
        /// under each side's own IfcId are compared as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            if (!(item is IfcValveType itemIfcValveType)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemIfcValveType.Database, itemIfcValveType.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemIfcValveType.Database, itemIfcValveType.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemIfcValveType.Database, itemIfcValveType.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemIfcValveType.Database, itemIfcValveType.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemIfcValveType.Database, itemIfcValveType.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemIfcValveType.Database, itemIfcValveType.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemIfcValveType.Database, itemIfcValveType.ElementType, itemAddOns)) return false;
            if (PredefinedType != itemIfcValveType.PredefinedType) return false;
            var addOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a) ? a : null;
            var thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(itemIfcValveType.IfcId, out var ta) ? ta : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, itemIfcValveType.Database, thatAddOns, itemAddOns, true)) return false;
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Geometric vector with no GlobalId, so its identity is its content. For that reason Spawn
    /// reuses an equal vector and SameData is simply SameContent.
    /// </summary>
    public sealed class IfcVector : IfcGeometricRepresentationItem, IIfcHatchLineDistanceSelect, IIfcVectorOrDirection
    {
        public readonly Entry<IfcId> Orientation;
        /// <summary>
        /// A magnitude that fails to parse is stored as 0 with a Null marker, so the marker rather
        /// than the number shows that no value was given.
        /// </summary>
        public readonly Entry<double> Magnitude;

        #region Constructors/Destructors
        public override IfcClassId ClassId() => IfcClassId.IfcVector;

        /// <summary>
        /// Like IfcValveType, it hashes first and then registers the object on construction.
        /// </summary>
        public IfcVector(IfcDatabase database, IfcId id, Entry<IfcId> orientation_1, Entry<double> magnitude_2)
            : this(database, id, orientation_1, magnitude_2, ComputeContentHash(orientation_1, magnitude_2))
        { AddToDatabase(); }

        /// <summary>
        /// Spawn uses this constructor alone, both for a lookup probe with a null database and
        /// IfcId.Null, which is never registered, and for the new vector it registers itself.
        /// </summary>
        private IfcVector(IfcDatabase database, IfcId id, Entry<IfcId> orientation_1, Entry<double> magnitude_2, uint contentHash)
            : base(database, id, contentHash)
        {
            Orientation = orientation_1;
            Magnitude = magnitude_2;
        }

        /// <summary>
        /// Returns an existing vector with the same content if the database has one, and otherwise
        /// adds a new one. The probe object exists only to carry the content and its hash into
        /// ExistingIfcId. If matches with ids 7 and 12 come back, the object with id 7 is returned
        /// and nothing is created.
        /// </summary>
        public static IfcVector Spawn(IfcDatabase db, Entry<IfcId> orientation_1, Entry<double> magnitude_2)
        {
            var contentHash = ComputeContentHash(orientation_1, magnitude_2);
            var dataMatches = db.ExistingIfcId(new IfcVector(null, IfcId.Null, orientation_1, magnitude_2, contentHash));
            if (dataMatches != null) return (IfcVector)db.GetObject(new IfcId(dataMatches.Select(x => x.Id).Min()));
            // Uses the private constructor plus an explicit AddToDatabase so that the hash
            // computed above is reused rather than computed again; the id is MaxIfcId() + 1, as in
            // IfcValveType.Spawn.
            var v = new IfcVector(db, new IfcId(db.MaxIfcId() + 1), orientation_1, magnitude_2, contentHash);
            v.AddToDatabase();
            return v;
        }

        /// <summary>
        /// The vector's attributes start at data[0] because it has no GlobalId, and globalId_1 is
        /// not used. Missing fields read as "$", and parse failures are handled as in the valve
        /// type: logged, replaced with a null entry, Success set to false, and the object still
        /// registered.
        /// </summary>
        public static (bool Success, IfcBase Result) TryVectorFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string p; bool r = true;
            p = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> orientation_1)) { r = false; Messages.Handle(Messages.Type.Error, "IfcVector " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);orientation_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(p, out Entry<double> magnitude_2)) { r = false; Messages.Handle(Messages.Type.Error, "IfcVector " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + p);magnitude_2 = new Entry<double>(DataEntry.Null, 0); }
            return (r, new IfcVector(database, id, orientation_1, magnitude_2));
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Writes the id, "= IFCVECTOR(", orientation and magnitude, then ");", in the order the
        /// parser reads them.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCVECTOR(" + ImportIO.ToIfcString(Orientation) + "," + ImportIO.ToIfcString(Magnitude) + ");";
        }

        /// <summary>
        /// Yields Orientation only when the entry holds a value that is not the null id; a Null
        /// entry yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Orientation.Data == DataEntry.Value && !Orientation.Value.IsNull) yield return Orientation.Value;
        }

        /// <summary>
        /// Only Orientation is an id and gets remapped; Magnitude is copied as it is. This goes
        /// through the public constructor, so unlike Spawn it does not look for an equal vector
        /// already in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var orientation_1 = ImportExtensions.IfcIdCopy(Orientation, map);
            new IfcVector(other, id, orientation_1, Magnitude);
        }

        /// <summary>
        /// With no GlobalId or owner history, the identity and content comparisons are the same
        /// thing.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Orientation is compared as an id, without following it; DeepEquals is the method that
        /// compares the referenced directions themselves.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcVector other && Orientation == other.Orientation && Magnitude == other.Magnitude) return true;
            return false;
        }

        /// <summary>
        /// Hashes both attributes, the same pair that SameContent compares, so vectors with equal
        /// content get equal hashes and Spawn's lookup can find them.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> orientation_1, Entry<double> magnitude_2)
        {
            var crc32 = new Crc32();
            crc32.Add(orientation_1);
            crc32.Add(magnitude_2);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Follows Orientation into Database and hashes Magnitude directly. The add-on list for
        /// this IfcId is then added as a set, as in IfcValveType.DeepHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn = false)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Orientation, addOns);
            crc32.Add(Magnitude);
            var o = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, o, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Follows Orientation on both sides, compares Magnitude directly, then compares the add-on
        /// lists found under each side's own IfcId as sets. It stops at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            if (!(item is IfcVector itemIfcVector)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Orientation, thisAddOns, itemIfcVector.Database, itemIfcVector.Orientation, itemAddOns)) return false;
            if (Magnitude != itemIfcVector.Magnitude) return false;
            var addOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a) ? a : null;
            var thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(itemIfcVector.IfcId, out var ta) ? ta : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, itemIfcVector.Database, thatAddOns, itemAddOns, true)) return false;
            return true;
        }
        #endregion
    }
}
