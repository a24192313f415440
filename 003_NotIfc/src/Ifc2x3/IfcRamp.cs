/*
 * Represents a ramp element whose shape is a single enumerated value on top of the common
 * building-element references, and lets it be created, parsed, written back as a STEP line, copied
 * and compared. The public constructor first hashes the content fields, then registers the
 * finished object in its database, so every path that builds a ramp through it (Spawn, parsing,
 * copying) ends with the object stored. Parsing never throws on bad fields: it logs a warning,
 * stores a null entry and reports failure through the returned flag. Equality comes in three
 * strengths: SameContent ignores identity fields, SameData adds them, and DeepEquals follows
 * references and add-ons across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Definition from IFC2x3 documentation:
    /// A ramp provides a slope and a landing,
    /// for passing between levels.It may be open and without handrails, an open
    /// ramp with handrails, or it may be fully enclosed by walls.
    /// </summary>
    /// <param name="ShapeType"> Identifies the shape type of the ramp. Enumerated items are:
    /// - STRAIGHT_RUN_RAMP - the ramp is a single flight ramp.
    /// - TWO_STRAIGHT_RUN_RAMP - the ramp is a two flight ramp.
    /// - QUARTER_TURN_RAMP - the two flight ramp provides a 90 degree turn.
    /// - HALF_TURN_RAMP - the two flight ramp provides a 180 degree turn
    /// with overlapping flights.
    /// - SPIRAL_RAMP - the two flight ramp provides spiral shape landing.
    /// NOTE : the property will be promoted into the IfcRamp entity in a future version
    /// of IFC, and the property set PSet_RampCommon will be deprecated.
    /// </param>	
    public sealed class IfcRamp : IfcBuildingElement {

        /// <summary>
        /// Holds either a ramp shape or a null marker; it takes part in the content hash, the deep
        /// hash, every equality check and the written line.
        /// </summary>
        public readonly Entry<IfcRampTypeEnum> ShapeType;

        public override IfcClassId ClassId() { return IfcClassId.IfcRamp; }

        #region Constructors	

        /// <summary>
        /// Content hash covers every field except the global id and owner history, which matches
        /// what SameContent compares.
        /// </summary>
        public IfcRamp(IfcDatabase database
            , IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
, Entry<IfcRampTypeEnum> shapeType_9
) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9
, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9)) {
            // Runs after the private constructor has set ShapeType, so the object is complete when
            // the database receives it.
            AddToDatabase();
        }

        /// <summary>
        /// Does not add the object to any database; it only assigns fields and passes the
        /// precomputed hash on to the base.
        /// </summary>
        private IfcRamp(IfcDatabase database
            , IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
, Entry<IfcRampTypeEnum> shapeType_9
, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
            ShapeType = shapeType_9;
        }

        /// <summary>
        /// Allocates the next free id, e.g. 42 when the database's highest id is 41, and refuses to
        /// create a second element with a global id already stored.
        /// </summary>
        public static IfcRamp Spawn(IfcDatabase db
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
, Entry<IfcRampTypeEnum> shapeType_9
) {
            // Checked before any id is allocated, so a duplicate guid leaves the database
            // unchanged and raises an exception.
            if (db.GetIfcIdForGuid(globalId_1) != null) {
                throw new Exception("IfcRamp.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcRamp(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9);
        }

        /// <summary>
        /// Reads owner history, name, description, object type, placement, representation and tag
        /// from data[1] to data[7] and the shape type from data[8]; data[0] is not read here
        /// because the global id arrives separately. The returned flag is false if any field failed
        /// to parse, but an object is built and stored either way.
        /// </summary>
        public static (bool, IfcBase) TryRampFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string element;
            var returnValue = true;
            // A short list is padded with "$", the STEP unset marker, so a list of 5 items leaves
            // positions 5 to 8 read as unset instead of throwing.
            element = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> v1;
            if (!ImportIO.TryFromIfcString(element, out v1)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                // Falls back to a null reference so construction can still go ahead; the failure
                // survives only in the warning and the returned flag.
                v1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> v2;
            if (!ImportIO.TryFromIfcString(element, out v2)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> v3;
            if (!ImportIO.TryFromIfcString(element, out v3)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> v4;
            if (!ImportIO.TryFromIfcString(element, out v4)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> v5;
            if (!ImportIO.TryFromIfcString(element, out v5)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 6 ? data[6] : "$";
            Entry<IfcId> v6;
            if (!ImportIO.TryFromIfcString(element, out v6)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> v7;
            if (!ImportIO.TryFromIfcString(element, out v7)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 8 ? data[8] : "$";
            Entry<IfcRampTypeEnum> v8;
            if (!ImportIO.TryFromIfcString(element, out v8)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcRampTypeEnum> from " + element);
                // The shape type gets its own null fallback, so an unreadable enum never blocks
                // creation of the ramp.
                v8 = new Entry<IfcRampTypeEnum>(DataEntry.Null, IfcRampTypeEnum.NULL);
            }
            // Goes through the public constructor, so the parsed ramp is hashed and added to the
            // database here.
            return (returnValue, new IfcRamp(database, id, globalId_1, v1, v2, v3, v4, v5, v6, v7, v8));
        }

        #endregion

        #region IBase

        /// <summary>
        /// Name, description, object type and tag are written through SelectToIfcString with the
        /// database, while owner history, placement and representation use plain ToIfcString; the
        /// shape type closes the attribute list.
        /// </summary>
        public override string ToString() {
            return this.IfcId.ToIfcString() + "= IFCRAMP("
  + GlobalId.ToIfcString() + ","
  + OwnerHistory.ToIfcString() + ","
  + Name.SelectToIfcString(Database) + ","
  + Description.SelectToIfcString(Database) + ","
  + ObjectType.SelectToIfcString(Database) + ","
  + ObjectPlacement.ToIfcString() + ","
  + Representation.ToIfcString() + ","
  + Tag.SelectToIfcString(Database) + ","
  + ShapeType.ToIfcString() + ");";
        }

        /// <summary>
        /// ShapeType holds no reference, so the base class's reference list is complete for a ramp.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every reference is translated through the same map, including the ramp's own id, so
        /// references stay consistent inside the target database; the global id and shape type are
        /// carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var newid_1 = this.IfcId.IfcIdCopy(map);
            var newowner_1 = OwnerHistory.IfcIdCopy(map);
            var newname_2 = Name.IfcIdCopy(map);
            var newdesc_2 = Description.IfcIdCopy(map);
            var newot_2 = ObjectType.IfcIdCopy(map);
            var newop_2 = ObjectPlacement.IfcIdCopy(map);
            var newr_2 = Representation.IfcIdCopy(map);
            var newt_2 = Tag.IfcIdCopy(map);
            // The public constructor registers the copy in the other database; the new object is
            // not returned.
            new IfcRamp(other, newid_1, GlobalId, newowner_1, newname_2, newdesc_2, newot_2, newop_2, newr_2, newt_2, ShapeType
                    );
        }

        /// <summary>
        /// Builds on SameContent by also requiring the same global id and owner history.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            IfcRamp p = item as IfcRamp;
            return p != null && GlobalId == p.GlobalId
                      && OwnerHistory == p.OwnerHistory && SameContent(p);
        }

        /// <summary>
        /// A null item or one of another type yields false; references are compared as stored
        /// entries, not by following them.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            IfcRamp val = item as IfcRamp;
            return val != null && Name == val.Name
                      && Description == val.Description
                      && ObjectType == val.ObjectType
                      && ObjectPlacement == val.ObjectPlacement
                      && Representation == val.Representation
                      && Tag == val.Tag
                      && ShapeType == val.ShapeType;
        }

        #endregion

        #region IIfcAddOn

        /// <summary>
        /// Shape type is fed as its presence byte and then, only when a value is present, its value
        /// byte, so a null entry cannot hash like a set one.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
, Entry<IfcRampTypeEnum> shapeType_9
) {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)shapeType_9.Data);
            if (shapeType_9.Data == DataEntry.Value) {
                crc.Add((byte)shapeType_9.Value);
            }
            return crc.Inverse;
        }

        #endregion

        #region IDeepComparison
        /// <summary>
        /// Returns an empty sequence, so a ramp attaches itself as an add-on to no other element.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes what the references point to rather than their ids, so equal ramps in different
        /// databases can hash alike; the fields go in the same order and form as in
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)ShapeType.Data);
            if (ShapeType.Data == DataEntry.Value) {
                crc.Add((byte)ShapeType.Value);
            }

            // A missing map or an id without an entry counts as having no add-ons, which is passed
            // on as null.
            List<IfcId> myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            crc.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order as DeepHash and returns false at the first difference;
        /// references are resolved in each side's own database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
            if (item == null) {
                return false;
            }
            if (!(item is IfcRamp right)) {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, right.Database, right.Name, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, right.Database, right.Description, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, right.Database, right.ObjectType, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, right.Database, right.ObjectPlacement, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, right.Database, right.Representation, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, right.Database, right.Tag, itemAddOns)) {
                return false;
            }
            // The shape type is compared directly because it holds no reference to follow.
            if (ShapeType != right.ShapeType) {
                return false;
            }

            // Both add-on lists are looked up under each object's own id, and null stands for
            // none, just as in DeepHash.
            List<IfcId> myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpA)) ? tmpA : null;
            List<IfcId> oAddOns = (itemAddOns != null && itemAddOns.TryGetValue(right.IfcId, out List<IfcId> tmpB)) ? tmpB : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, right.Database, oAddOns, itemAddOns, true);
        }

        #endregion

    }
}
