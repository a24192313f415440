/*
 * Models an IFCFACILITY entity held in an IfcDatabase: a global id followed by eight attributes,
 * namely owner history, name, description, object type, placement, representation, long name and
 * composition type. New objects come from Spawn, from TryFacilityFromIfcString when a STEP
 * attribute list is read, or from AddCopyTo when copying into another database. Each of those
 * routes ends in the public constructor, which computes the content hash and registers the object
 * in its database. ToString writes the attributes back in the same order the parser reads them.
 * SameData and SameContent compare entries directly, while DeepHash and DeepEquals go through the
 * database and an add-on map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcFacility : IfcSpatialStructureElement
    {
        #region IFC CLASS ID

        /// <summary>
        /// Returns this class's own tag; SameContent and DeepEquals both test the other object's
        /// tag, so an object whose ClassId() differs never counts as equal to a facility even when
        /// it passes the type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFacility;
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Hashes only the content attributes (everything except GlobalId and OwnerHistory) before
        /// chaining to the protected constructor. AddToDatabase runs last, after the whole base
        /// chain has stored every field, so the object is registered fully built.
        /// </summary>
        public IfcFacility(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed hash and does not call AddToDatabase, so code that uses this
        /// constructor directly must register the object itself.
        /// </summary>
        protected IfcFacility(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
        {
        }
        public static IfcFacility Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9)
        {
            // A duplicate guid throws before any id is allocated, so a failed Spawn leaves the
            // database unchanged.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcFacility.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one above the current maximum, for example 42 when MaxIfcId() returns
            // 41.
            return new IfcFacility(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9);
        }

        /// <summary>
        /// data[0] is never read here; the global id arrives already parsed as globalId_1, and
        /// positions 1 to 8 map to the remaining attributes in order. A failed field is logged,
        /// replaced by a Null entry and clears success, and parsing then continues, so every bad
        /// field in one instance is reported.
        /// </summary>
        public static (bool, IfcBase) TryFacilityFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // Positions past the end of data are read as "$", the STEP unset marker. With
            // data.Count of 6, for example, positions 6, 7 and 8 (representation, long name and
            // composition type) all become "$".
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            // The enum attribute falls back to a Null entry holding
            // IfcElementCompositionEnum.NULL, in line with the id attributes, which fall back to
            // IfcId.Null.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcElementCompositionEnum> compositionType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFacility " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + s);
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            // The object is built and registered through the public constructor even when success
            // is false, so callers must check the flag rather than the returned object.
            return (success, new IfcFacility(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9));
        }

        #endregion

        #region OTHER

        public override string ToString()
        {
            // Emits attributes in the same order as the parser's positions 1 to 8, after the
            // global id. Name, Description, ObjectType and LongName go through SelectToIfcString,
            // which also receives Database; the other attributes are written from the entry alone.
            return ImportIO.ToIfcString(IfcId) + "= IFCFACILITY("
            		+ global::ImportIO.ToIfcString(GlobalId) + ","
            		+ ImportIO.ToIfcString(OwnerHistory) + ","
            		+ ImportIO.SelectToIfcString(Name, Database) + ","
            		+ ImportIO.SelectToIfcString(Description, Database) + ","
            		+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
            		+ ImportIO.ToIfcString(ObjectPlacement) + ","
            		+ ImportIO.ToIfcString(Representation) + ","
            		+ ImportIO.SelectToIfcString(LongName, Database) + ","
            		+ ImportIO.ToIfcString(CompositionType) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id-valued entry, and the object's own IfcId, is translated through map. GlobalId
        /// and the CompositionType enum are carried over unchanged. The public constructor
        /// registers the copy in other, which is why the new instance is discarded.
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
            var _ = new IfcFacility(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType);
        }

        #endregion

        #region EQUALITY OPERATIONS

        /// <summary>
        /// Adds the identity fields, GlobalId and OwnerHistory, to the checks that SameContent
        /// makes.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null && item is IfcFacility other
                && this.GlobalId == other.GlobalId
                && this.OwnerHistory == other.OwnerHistory
                && this.SameContent(other);
         }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two facilities with different guids but
        /// identical attributes match here while SameData rejects them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null && item is IfcFacility other
                && other.ClassId() == IfcClassId.IfcFacility && this.Name == other.Name
                && this.Description == other.Description
                && this.ObjectType == other.ObjectType
                && this.ObjectPlacement == other.ObjectPlacement
                && this.Representation == other.Representation
                && this.LongName == other.LongName
                && this.CompositionType == other.CompositionType;
         }

        /// <summary>
        /// Covers the same fields that SameContent compares. Each enum is added as its Data tag
        /// byte, and its value byte follows only when the tag is DataEntry.Value, so a Null entry
        /// adds one byte and its Value is ignored.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9)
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
            return crc32.Inverse;
        }
        /// <summary>
        /// Returns no targets, so a facility never attaches itself to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Feeds each referenced entry to AddDeepHash together with Database and the add-on map,
        /// and hashes the enum the same way ComputeContentHash does.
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
            // The add-on list for this object is looked up by its IfcId. A null map, or a map with
            // no entry for this id, passes null into the set hash.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOns_IfcId) ? addOns_IfcId : null, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Each side is resolved in its own database with its own add-on map, so the two objects
        /// may belong to different databases. The method returns false at the first attribute that
        /// differs, and it compares add-on sets only after every attribute matches.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is not IfcFacility item_) return false;
            if (item_.ClassId() != IfcClassId.IfcFacility) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_.Database, item_.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_.Database, item_.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_.Database, item_.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item_.Database, item_.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item_.Database, item_.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, item_.Database, item_.LongName, itemAddOns)) return false;
            // CompositionType is a plain enum entry and is compared by value, with no database
            // lookup.
            if (this.CompositionType != item_.CompositionType) return false;
            
            // Each object's add-on list is looked up by its own IfcId in its own map, and null is
            // passed when that map is null or has no entry.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOns_IfcId) ? thisAddOns_IfcId : null, thisAddOns, item_.Database, itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out List<IfcId> itemAddOns_IfcId) ? itemAddOns_IfcId : null, itemAddOns, true);
        }
        #endregion
    }
}
