/*
 * Holds a structural temperature load made of a name reference and three temperature differences,
 * and moves it between attribute strings, databases and comparisons. Elements enter a database in
 * one of three ways: through the public constructor, which adds them at once; through Spawn, which
 * reuses a matching element; or by parsing attribute strings. The private constructor builds
 * unregistered objects that carry a precomputed hash or serve as lookup probes. Hashing, equality,
 * ToString and parsing all walk the four attributes in the same order, which any change must keep.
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
    /// Entity: IfcStructuralLoadTemperature    <br/> 
    /// Supertypes: IfcStructuralLoadStatic    <br/> 
    /// Subtypes: -    <br/> 
    /// </summary>
    public sealed class IfcStructuralLoadTemperature : IfcStructuralLoadStatic {
        /// <summary>
        /// NotIfc Property:     Can be null     <br/>
        /// IFC Definition from documentation.ifcext.org:
        /// <pre> DeltaTConstant : OPTIONAL IfcThermodynamicTemperatureMeasure; </pre>
        /// </summary>
        public readonly Entry<double> DeltaTConstant;
        /// <summary>
        /// NotIfc Property:     Can be null     <br/>
        /// IFC Definition from documentation.ifcext.org:
        /// <pre> DeltaTY : OPTIONAL IfcThermodynamicTemperatureMeasure; </pre>
        /// </summary>
        public readonly Entry<double> DeltaTY;
        /// <summary>
        /// NotIfc Property:     Can be null     <br/>
        /// IFC Definition from documentation.ifcext.org:
        /// <pre> DeltaTZ : OPTIONAL IfcThermodynamicTemperatureMeasure; </pre>
        /// </summary>
        public readonly Entry<double> DeltaTZ;
        /// <inheritdoc />
        public override IfcClassId ClassId() {
            return IfcClassId.IfcStructuralLoadTemperature;
        }
        /// <summary>
        /// Creates a brand new IfcStructuralLoadTemperature element and adds it to the database.
        /// </summary>
        public IfcStructuralLoadTemperature(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4) : this(database, id, name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4, ComputeContentHash(name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4)) {
            // Registration comes after the private constructor has set all three temperature
            // fields, so the database never sees a half-built element.
            AddToDatabase();
        }
        /// <summary>
        /// Never registers the element, which lets Spawn and SpawnDeepCopyTo build probes with a
        /// null database.
        /// </summary>
        private IfcStructuralLoadTemperature(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4, uint contentHash) : base(database, id, name_1, contentHash) {
            DeltaTConstant = deltaTConstant_2;
            DeltaTY = deltaTY_3;
            DeltaTZ = deltaTZ_4;
        }
        public static IfcStructuralLoadTemperature Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4) {
            var cHash = ComputeContentHash(name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4);
            // The probe carries a null database and IfcId.Null and is never added; it only gives
            // the database attributes and a hash to match.
            var posEquals = db.ExistingIfcId(new IfcStructuralLoadTemperature(null, IfcId.Null, name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4, cHash));
            if (posEquals != null) {
                // With several matches the smallest id wins, so #9 is returned over #31 and equal
                // inputs keep yielding the same element.
                return (IfcStructuralLoadTemperature)db.GetObject(new IfcId(posEquals.Select(x => x.Id).Min()));
            }
            // Takes the id after the current maximum, so a maximum of 120 gives #121, then
            // registers it explicitly.
            var newElement = new IfcStructuralLoadTemperature(db, new IfcId(db.MaxIfcId() + 1), name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4, cHash);
            newElement.AddToDatabase();
            return newElement;
        }
        /// <summary>
        /// Reads name, DeltaTConstant, DeltaTY and DeltaTZ by position, treating a missing position
        /// as "$". Any position that fails to parse is reported and replaced by a null entry
        /// (IfcId.Null or 0.0). The element is still created, and the bool reports whether all four
        /// parsed.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadTemperatureFromIfcString(IfcDatabase database, IfcId id, GlobalId guid, List<string> data) {
            String ss; bool allCorrect = true;
            ss = data.Count > 0 ? data[0] : "$"; Entry<IfcId> name_1; if(!ImportIO.TryFromIfcString(ss, out name_1)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ss); name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            ss = data.Count > 1 ? data[1] : "$"; Entry<double> deltaTConstant_2; if(!ImportIO.TryFromIfcString(ss, out deltaTConstant_2)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); deltaTConstant_2 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 2 ? data[2] : "$"; Entry<double> deltaTY_3; if(!ImportIO.TryFromIfcString(ss, out deltaTY_3)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); deltaTY_3 = new Entry<double>(DataEntry.Null, 0.0); }
            ss = data.Count > 3 ? data[3] : "$"; Entry<double> deltaTZ_4; if(!ImportIO.TryFromIfcString(ss, out deltaTZ_4)) { allCorrect = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ss); deltaTZ_4 = new Entry<double>(DataEntry.Null, 0.0); }
            // The public constructor adds the element to database even when some attributes fell
            // back to null.
            return (allCorrect, new IfcStructuralLoadTemperature(database, id, name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4 ));
        }
        /// <inheritdoc />
        public override string ToString() {
            // Attribute order matches the parser, so the written line reads back the same. The
            // Name reference needs the database for SelectToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADTEMPERATURE(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(DeltaTConstant) + "," + ImportIO.ToIfcString(DeltaTY) + "," + ImportIO.ToIfcString(DeltaTZ) + ");";
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // The three temperatures are numbers, so the base's ids are the complete set.
            return base.ReferencedIfcIds();
        }
        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The element id and Name are translated through map, the temperatures are copied
            // unchanged, and the public constructor adds the copy to other.
            var mapIfcId = IfcId.IfcIdCopy(map);
            var mapName_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadTemperature(other, mapIfcId, mapName_1, DeltaTConstant, DeltaTY, DeltaTZ);
        }
        /// <inheritdoc />
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // Already-mapped elements are skipped, which ends recursion and prevents duplicate
            // copies in target.
            if (map.ContainsKey(IfcId)) {
                return;
            }
            // Spawning the Name target first gives the id it has in target, which the hash and
            // lookups below depend on.
            var mapName_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            uint cHash = ComputeContentHash(mapName_1, DeltaTConstant, DeltaTY, DeltaTZ);
            var posEquals = target.ExistingIfcId(new IfcStructuralLoadTemperature(null, IfcId.Null, mapName_1, DeltaTConstant, DeltaTY, DeltaTZ, cHash));
            if (posEquals != null) {
                // Candidates are checked lowest id first; only one that is deep-equal with its
                // add-ons is reused and mapped.
                foreach (var pos in posEquals.OrderBy(x => x.Id)) {
                    var preciseParent = (IfcStructuralLoadTemperature)target.GetObject(pos);// IfcStructuralLoadTemperature can not reference self directly
                    if (DeepEquals(thisAddOns, preciseParent, targetAddOns, false)) {
                        map.Add(IfcId, pos);
                        return;
                    }
                }
            }
            // No deep-equal candidate was found, so a fresh element is created after target's
            // current maximum id.
            var newElement = new IfcStructuralLoadTemperature(target, new IfcId(target.MaxIfcId() + 1), mapName_1, DeltaTConstant, DeltaTY, DeltaTZ, cHash);
            newElement.AddToDatabase();
            // Mapped before add-ons are spawned, so lookups of this element during that step
            // resolve to the new id.
            map.Add(IfcId, newElement.IfcId);
            // Add-ons listed under this id are spawned into target hooked to the new id; ids that
            // no longer resolve in Database are dropped.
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
            return SameContent(item);
        }
        /// <inheritdoc />
        public override bool SameContent(IIfcBase item) {
            // Compares the Name entry itself, so different referenced ids make elements unequal
            // even if those referenced elements match; DeepEquals follows the reference.
            return item != null && item is IfcStructuralLoadTemperature equalsTypedItem && Name == equalsTypedItem.Name && DeltaTConstant == equalsTypedItem.DeltaTConstant && DeltaTY == equalsTypedItem.DeltaTY && DeltaTZ == equalsTypedItem.DeltaTZ;
        }
        /// <summary>
        /// Hashes the four attributes in declaration order, which every caller must repeat, since
        /// reordered values would hash differently and lookups would miss.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4) {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(deltaTConstant_2);
            hash.Add(deltaTY_3);
            hash.Add(deltaTZ_4);
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() {
            // No ids, so this element is never an add-on of another and SpawnAddOnTo does nothing.
            return Enumerable.Empty<IfcId>();
        }
        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var hash = new Obtevia.Crc32();
            // Name is hashed by the referenced element's content through the database, not by its
            // id, so matching content in another database hashes alike.
            hash.AddDeepHash(Database, Name, addOns);
            hash.Add(DeltaTConstant);
            hash.Add(DeltaTY);
            hash.Add(DeltaTZ);
            // A missing dictionary and a missing entry both mean no add-ons.
            List<IfcId> thisChildIds = addOns != null && addOns.TryGetValue(IfcId, out var thisChildIdsTmp) ? thisChildIdsTmp : null;
            // Add-ons are included last, so equal temperatures with different add-ons hash
            // differently.
            hash.Add(Database.DeepHashExpressSet(thisChildIds, addOns, true));
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) {
                return false;
            }
            var typedItem = item as IfcStructuralLoadTemperature;
            if (typedItem == null) {
                return false;
            }
            // Name is compared by content across both databases, since the elements may belong to
            // different ones.
            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) {
                return false;
            }
            // Temperatures are compared exactly, with no tolerance.
            if (DeltaTConstant != typedItem.DeltaTConstant) {
                return false;
            }
            if (DeltaTY != typedItem.DeltaTY) {
                return false;
            }
            if (DeltaTZ != typedItem.DeltaTZ) {
                return false;
            }
            // Each side's add-ons come from its own dictionary under its own id; null means none.
            List<IfcId> childThisIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var childThisIdsTmp) ? childThisIdsTmp : null;
            List<IfcId> childItemIds = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var childItemIdsTmp) ? childItemIdsTmp : null;
            return Database.DeepEqualsExpressSet(childThisIds, thisAddOns,  typedItem.Database, childItemIds, itemAddOns, true);
        }
    }
}
