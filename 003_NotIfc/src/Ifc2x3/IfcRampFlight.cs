/*
 * Represents a single ramp flight that carries only the common building-element references, with
 * creation, parsing, STEP output, copying, hashing and comparison. The public constructor computes
 * a content hash from the content references, then adds the object to its database, so parsing,
 * Spawn and copying all end with a stored flight. Parsing logs a warning and stores a null
 * reference for each field it cannot read, and reports overall success as a flag. Comparisons
 * range from SameContent, which skips the identity fields, through SameData, to DeepEquals, which
 * resolves references and add-on sets in each object's own database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Definition from IFC2x3 documentation:
    /// The ramp flight contains all slopes of a 
    /// single run, if a staircase is subdivided into more 
    /// than one single run, it has of course more than one 
    /// IfcRampFlight.In this case each ramp flight is assigned 
    /// to the one ramp object as decomposition, which 
    /// represents the whole ramp.Therefore the ramp flights 
    /// have a length of a single run only.
    /// </summary>
    public sealed class IfcRampFlight : IfcBuildingElement {

        public override IfcClassId ClassId() { return IfcClassId.IfcRampFlight; }

        #region Constructors	

        /// <summary>
        /// Computes the content hash from name through tag, leaving out the global id and owner
        /// history, and only then registers the object.
        /// </summary>
        public IfcRampFlight(IfcDatabase database
            , IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) {
            AddToDatabase();
        }

        /// <summary>
        /// Only forwards to the base; it is the path that does not add anything to a database.
        /// </summary>
        private IfcRampFlight(IfcDatabase database
            , IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
        }

        /// <summary>
        /// New ids come from the database maximum plus one, e.g. 7 when the highest id is 6; an
        /// already stored global id makes it throw before anything is created.
        /// </summary>
        public static IfcRampFlight Spawn(IfcDatabase db
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
) {
            if (db.GetIfcIdForGuid(globalId_1) != null) {
                throw new Exception("IfcRampFlight.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcRampFlight(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Reads seven fields, data[1] as owner history through data[7] as tag; data[0] is not used
        /// because the global id is a separate argument. A false flag still comes with a
        /// constructed, stored flight.
        /// </summary>
        public static (bool, IfcBase) TryRampFlightFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string element;
            var returnValue = true;
            // Missing positions are treated as "$", the STEP unset marker, so a short list does
            // not cause an index error.
            element = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> v1;
            if (!ImportIO.TryFromIfcString(element, out v1)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                // The null reference lets construction continue; the failure is recorded only by
                // the warning and the flag.
                v1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> v2;
            if (!ImportIO.TryFromIfcString(element, out v2)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> v3;
            if (!ImportIO.TryFromIfcString(element, out v3)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> v4;
            if (!ImportIO.TryFromIfcString(element, out v4)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> v5;
            if (!ImportIO.TryFromIfcString(element, out v5)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 6 ? data[6] : "$";
            Entry<IfcId> v6;
            if (!ImportIO.TryFromIfcString(element, out v6)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            element = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> v7;
            if (!ImportIO.TryFromIfcString(element, out v7)) {
                returnValue = false;
                Messages.Handle(Messages.Type.Warning, "IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + element);
                v7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Built with the public constructor, so the parsed flight is hashed and stored here.
            return (returnValue, new IfcRampFlight(database, id, globalId_1, v1, v2, v3, v4, v5, v6, v7));
        }

        #endregion

        #region IBase

        /// <summary>
        /// Select-typed fields (name, description, object type, tag) are resolved through the
        /// database when written, while the other references are written directly.
        /// </summary>
        public override string ToString() {
            return this.IfcId.ToIfcString() + "= IFCRAMPFLIGHT("
  + GlobalId.ToIfcString() + ","
  + OwnerHistory.ToIfcString() + ","
  + Name.SelectToIfcString(Database) + ","
  + Description.SelectToIfcString(Database) + ","
  + ObjectType.SelectToIfcString(Database) + ","
  + ObjectPlacement.ToIfcString() + ","
  + Representation.ToIfcString() + ","
  + Tag.SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// No fields beyond the base ones, so the base reference list is used unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// All references and the flight's own id are mapped through one dictionary so the copy
        /// stays consistent in the target database; the global id is kept as is.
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
            new IfcRampFlight(other, newid_1, GlobalId, newowner_1, newname_2, newdesc_2, newot_2, newop_2, newr_2, newt_2
                    );
        }

        /// <summary>
        /// Adds global id and owner history on top of the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            IfcRampFlight p = item as IfcRampFlight;
            return p != null && GlobalId == p.GlobalId
                      && OwnerHistory == p.OwnerHistory && SameContent(p);
        }

        /// <summary>
        /// Compares stored reference entries without following them; a null item or one of another
        /// type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            IfcRampFlight val = item as IfcRampFlight;
            return val != null && Name == val.Name
                      && Description == val.Description
                      && ObjectType == val.ObjectType
                      && ObjectPlacement == val.ObjectPlacement
                      && Representation == val.Representation
                      && Tag == val.Tag;
        }

        #endregion

        #region IIfcAddOn

        /// <summary>
        /// The hash covers the six content references in a fixed order, so reordering these calls
        /// changes every stored hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
) {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            return crc.Inverse;
        }

        #endregion

        #region IDeepComparison
        /// <summary>
        /// A flight attaches itself as an add-on to no other element.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows each reference through the database, so flights with equal referenced content
        /// hash alike across databases, then mixes in the hash of the flight's own add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);

            // No map, or no entry for this id, means no add-ons and is passed on as null.
            List<IfcId> myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            crc.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Returns false at the first field whose referenced content differs, then compares the two
        /// add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
            if (item == null) {
                return false;
            }
            if (!(item is IfcRampFlight right)) {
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

            // Each side's add-ons are looked up under its own id in its own map, with null meaning
            // none.
            List<IfcId> myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpA)) ? tmpA : null;
            List<IfcId> oAddOns = (itemAddOns != null && itemAddOns.TryGetValue(right.IfcId, out List<IfcId> tmpB)) ? tmpB : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, right.Database, oAddOns, itemAddOns, true);
        }

        #endregion

    }
}
