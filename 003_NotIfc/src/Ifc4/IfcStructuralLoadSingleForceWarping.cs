/*
 * Holds a structural load record made of a name reference, three forces, three moments and a
 * warping moment, and moves it between attribute strings, databases and comparisons. Elements
 * enter a database in one of three ways: through the public constructor, which adds them at once;
 * through Spawn, which reuses a matching element if the database reports one; or by parsing
 * attribute strings. The private constructor only builds an unregistered object, used to carry a
 * precomputed hash or to act as a lookup probe. ComputeContentHash, SameContent, DeepHash,
 * DeepEquals, ToString and the parser all walk the same eight attributes in the same order, so any
 * new attribute must be added to each.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using NotIfc;
using Expr = System.Linq.Expressions.Expression;


using GlobalId = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Entity: IfcStructuralLoadSingleForceWarping    <br/> 
    /// Supertypes: IfcStructuralLoadSingleForce    <br/> 
    /// Subtypes: -    <br/> 
    /// </summary>
    public sealed class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce {
        /// <summary>
        /// NotIfc Property:     Can be null     <br/>
        /// IFC Definition from documentation.ifcext.org:
        /// <pre> WarpingMoment : OPTIONAL IfcWarpingMoment; </pre>
        /// </summary>
        public readonly Entry<double> WarpingMoment;
        /// <inheritdoc />
        public override IfcClassId ClassId() {
            return IfcClassId.IfcStructuralLoadSingleForceWarping;
        }
        /// <summary>
        /// Creates a brand new IfcStructuralLoadSingleForceWarping element and adds it to the database.
        /// </summary>
        public IfcStructuralLoadSingleForceWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8) : this(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8)) {
            // AddToDatabase runs only after the private constructor has set every field, so the
            // element is fully built when registered. The private constructor never registers,
            // which is what lets Spawn and SpawnDeepCopyTo build throwaway probes with a null
            // database.
            AddToDatabase();
        }
        /// <summary>
        /// Takes the hash from the caller so that Spawn and SpawnDeepCopyTo, which already hold it
        /// for their lookups, do not compute it a second time.
        /// </summary>
        private IfcStructuralLoadSingleForceWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8, uint contentHash) : base(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash) {
            WarpingMoment = warpingMoment_8;
        }
        public static IfcStructuralLoadSingleForceWarping Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8) {
            // Computed once and reused for both the lookup probe and any new element.
            uint cHash = ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8);
            // The probe has a null database and IfcId.Null and is never added. It only carries the
            // attributes and hash that the database matches against its existing elements.
            var posEquals = db.ExistingIfcId(new IfcStructuralLoadSingleForceWarping(null, IfcId.Null, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, cHash));
            if (posEquals != null) {
                // When matches are reported, the one with the smallest numeric id is returned. For
                // matches #12 and #40, #12 comes back, so repeated Spawn calls with equal
                // attributes return the same element.
                return (IfcStructuralLoadSingleForceWarping)db.GetObject(new IfcId(posEquals.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum, so a maximum of 57 gives #58.
            // AddToDatabase follows because the private constructor does not register.
            var newElement = new IfcStructuralLoadSingleForceWarping(db, new IfcId(db.MaxIfcId() + 1), name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, cHash);
            newElement.AddToDatabase();
            return newElement;
        }
        /// <summary>
        /// Reads the attribute strings by position: name, ForceX to ForceZ, MomentX to MomentZ,
        /// then the warping moment. A missing position is read as "$". A position that fails to
        /// parse is reported as an error and replaced by a null entry. The returned bool is true
        /// only if all eight parsed, but an element is built in both cases.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleForceWarpingFromIfcString(IfcDatabase database, IfcId id, GlobalId guid, List<string> data) {
            String ss; bool allCorrect = true;
            // Name is a reference, so its fallback is a null entry holding IfcId.Null rather than
            // 0.0.
            ss = data.Count > 0 ? data[0] : "$"; Entry<IfcId> name_1; if(!ImportIO.TryFromIfcString(ss, out name_1)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ss); name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            ss = data.Count > 1 ? data[1] : "$"; Entry<double> forceX_2; if(!ImportIO.TryFromIfcString(ss, out forceX_2)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); forceX_2 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 2 ? data[2] : "$"; Entry<double> forceY_3; if(!ImportIO.TryFromIfcString(ss, out forceY_3)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); forceY_3 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 3 ? data[3] : "$"; Entry<double> forceZ_4; if(!ImportIO.TryFromIfcString(ss, out forceZ_4)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); forceZ_4 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 4 ? data[4] : "$"; Entry<double> momentX_5; if(!ImportIO.TryFromIfcString(ss, out momentX_5)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); momentX_5 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 5 ? data[5] : "$"; Entry<double> momentY_6; if(!ImportIO.TryFromIfcString(ss, out momentY_6)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); momentY_6 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 6 ? data[6] : "$"; Entry<double> momentZ_7; if(!ImportIO.TryFromIfcString(ss, out momentZ_7)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); momentZ_7 = new Entry<double>(DataEntry.Null, 0.0); }
            // This is the only position beyond the supertype's seven; a list of seven strings
            // leaves WarpingMoment read from "$".
            ss = data.Count > 7 ? data[7] : "$"; Entry<double> warpingMoment_8; if(!ImportIO.TryFromIfcString(ss, out warpingMoment_8)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); warpingMoment_8 = new Entry<double>(DataEntry.Null, 0.0); }
            // The public constructor is used, so the element is added to the database even when
            // allCorrect is false.
            return (allCorrect, new IfcStructuralLoadSingleForceWarping(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8 ));
        }
        /// <inheritdoc />
        public override string ToString() {
            // Writes the attributes in the same order the parser reads them, so the line can be
            // parsed back. Name goes through SelectToIfcString with the database, while the
            // numbers use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADSINGLEFORCEWARPING(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(ForceX) + "," + ImportIO.ToIfcString(ForceY) + "," + ImportIO.ToIfcString(ForceZ) + "," + ImportIO.ToIfcString(MomentX) + "," + ImportIO.ToIfcString(MomentY) + "," + ImportIO.ToIfcString(MomentZ) + "," + ImportIO.ToIfcString(WarpingMoment) + ");";
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // The warping moment is a number, not a reference, so no ids are added to the base's.
            return base.ReferencedIfcIds();
        }
        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Only ids are translated through map. The numeric attributes are copied unchanged,
            // and the public constructor adds the copy to other.
            var mapIfcId = IfcId.IfcIdCopy(map);
            var mapName_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadSingleForceWarping(other, mapIfcId, mapName_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, WarpingMoment);
        }
        /// <inheritdoc />
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // An id already in map has been handled, which ends recursion and keeps the same
            // element from being copied into target twice.
            if (map.ContainsKey(IfcId)) {
                return;
            }
            // The Name target is spawned into target first, so the hash and comparisons below use
            // the id it has there.
            var mapName_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Uses the mapped Name, so the hash matches what an element already in target would
            // carry.
            uint cHash = ComputeContentHash(mapName_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, WarpingMoment);
            var posEquals = target.ExistingIfcId(new IfcStructuralLoadSingleForceWarping(null, IfcId.Null, mapName_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, WarpingMoment, cHash));
            if (posEquals != null) {
                // A hash match alone is not enough. Candidates are tried lowest id first, and the
                // first that is deep-equal, including add-ons, is reused and recorded in map.
                foreach (var pos in posEquals.OrderBy(x => x.Id)) {
                    var preciseParent = (IfcStructuralLoadSingleForceWarping)target.GetObject(pos);// IfcStructuralLoadSingleForceWarping can not reference self directly
                    if (DeepEquals(thisAddOns, preciseParent, targetAddOns, false)) {
                        map.Add(IfcId, pos);
                        return;
                    }
                }
            }
            // No deep-equal candidate exists, so a new element takes the id after target's current
            // maximum.
            var newElement = new IfcStructuralLoadSingleForceWarping(target, new IfcId(target.MaxIfcId() + 1), mapName_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, WarpingMoment, cHash);
            newElement.AddToDatabase();
            // The mapping is stored before add-ons are spawned, so any lookup of this element
            // during that step already resolves to the new id.
            map.Add(IfcId, newElement.IfcId);
            // Each add-on listed for this id in thisAddOns is spawned into target, hooked to the
            // new id; ids that no longer resolve in Database are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null) {
                foreach (var ad in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                    ad.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newElement.IfcId);
                }
            }
        }
        /// <inheritdoc />
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }
        /// <inheritdoc />
        public override bool SameData(IIfcBase item) {
            // Data and content comparison are the same for this entity.
            return SameContent(item);
        }
        /// <inheritdoc />
        public override bool SameContent(IIfcBase item) {
            // Name is compared as an entry, not followed. Two elements whose Name points to
            // different ids count as different here even if the referenced elements match;
            // DeepEquals follows the reference instead.
            return item != null && item is IfcStructuralLoadSingleForceWarping equalsTypedItem && Name == equalsTypedItem.Name && ForceX == equalsTypedItem.ForceX && ForceY == equalsTypedItem.ForceY && ForceZ == equalsTypedItem.ForceZ && MomentX == equalsTypedItem.MomentX && MomentY == equalsTypedItem.MomentY && MomentZ == equalsTypedItem.MomentZ && WarpingMoment == equalsTypedItem.WarpingMoment;
        }
        /// <summary>
        /// Feeds the eight attributes into the hash in declaration order. Every caller must pass
        /// them in this same order, because the same values in another order give a different hash
        /// and lookups would miss.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8) {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(forceX_2);
            hash.Add(forceY_3);
            hash.Add(forceZ_4);
            hash.Add(momentX_5);
            hash.Add(momentY_6);
            hash.Add(momentZ_7);
            hash.Add(warpingMoment_8);
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() {
            // Returns no ids, so this element never hangs off another as an add-on; SpawnAddOnTo
            // is empty to match.
            return Enumerable.Empty<IfcId>();
        }
        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Unlike ComputeContentHash, Name is hashed through the database with addOns, so the
            // referenced element's content counts rather than its id. Equal content in different
            // databases can then hash the same.
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.Add(ForceX);
            hash.Add(ForceY);
            hash.Add(ForceZ);
            hash.Add(MomentX);
            hash.Add(MomentY);
            hash.Add(MomentZ);
            hash.Add(WarpingMoment);
            // Whether the dictionary or only this id's entry is missing, the result is null,
            // meaning no add-ons.
            List<IfcId> thisChildIds = addOns != null && addOns.TryGetValue(IfcId, out var thisChildIdsTmp) ? thisChildIdsTmp : null;
            // Add-ons are folded in last, so elements with equal attributes but different add-ons
            // hash differently.
            hash.Add(Database.DeepHashExpressSet(thisChildIds, addOns, true));
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Each check returns false at the first mismatch, so later checks run only when all
            // earlier ones passed.
            if (item == null) {
                return false;
            }
            var typedItem = item as IfcStructuralLoadSingleForceWarping;
            if (typedItem == null) {
                return false;
            }
            // Name is compared by content across the two databases, since the elements may live in
            // different ones, as in SpawnDeepCopyTo.
            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) {
                return false;
            }
            // Numeric entries are compared exactly with !=, with no tolerance.
            if (ForceX != typedItem.ForceX) {
                return false;
            }
            if (ForceY != typedItem.ForceY) {
                return false;
            }
            if (ForceZ != typedItem.ForceZ) {
                return false;
            }
            if (MomentX != typedItem.MomentX) {
                return false;
            }
            if (MomentY != typedItem.MomentY) {
                return false;
            }
            if (MomentZ != typedItem.MomentZ) {
                return false;
            }
            if (WarpingMoment != typedItem.WarpingMoment) {
                return false;
            }
            // Each side's add-ons are looked up by its own id in its own dictionary; a null list
            // stands for none.
            List<IfcId> childThisIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var childThisIdsTmp) ? childThisIdsTmp : null;
            List<IfcId> childItemIds = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var childItemIdsTmp) ? childItemIdsTmp : null;
            return Database.DeepEqualsExpressSet(childThisIds, thisAddOns,  typedItem.Database, childItemIds, itemAddOns, true);
        }
    }
}
