/*
 * Represents a boolean clipping result that declares no attributes of its own. Operator and the
 * two operand references are stored by the base class, and this class supplies parsing,
 * serialization, hashing, copying and comparison for them. The public constructor hashes the three
 * values and registers the object; the private one takes a ready hash and registers nothing. Spawn
 * and SpawnDeepCopyTo both look for existing objects by that hash before creating one at the next
 * free id.
 */
using System.Linq;

namespace NotIfc.Ifc4 {


    /// <summary>
    /// Definition from IFC4:
    /// <para>
    /// The boolean result of clipping a solid by another solid (usually a half space solid).
    /// </para>
    /// </summary>
    public sealed class IfcBooleanClippingResult : IfcBooleanResult {

        public override IfcClassId ClassId() { return IfcClassId.IfcBooleanClippingResult; }
        /// <summary>
        /// Hashes Operator and both operands, then registers the object, so parsed and copied
        /// instances are in database when the call returns.
        /// </summary>
        public IfcBooleanClippingResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3) : this(database, id, operator_1, firstOperand_2, secondOperand_3, ComputeContentHash(operator_1, firstOperand_2, secondOperand_3)) { AddToDatabase(); }

        /// <summary>
        /// Passes everything, including the hash, to the base and registers nothing, which lets
        /// Spawn and SpawnDeepCopyTo build lookup probes with a null database.
        /// </summary>
        IfcBooleanClippingResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3, uint contentHash) : base(database, id, operator_1, firstOperand_2, secondOperand_3, contentHash) {
        }

        /// <summary>
        /// Tries to find an existing IfcBooleanClippingResult with the given parameters in the database,
        /// if none is found a new instance is created and added to the database.
        /// </summary>
        public static IfcBooleanClippingResult Spawn(IfcDatabase db, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3) {
            // Builds an unregistered probe with a null database and asks db for objects with the
            // same content hash.
            var hash___ = ComputeContentHash(operator_1, firstOperand_2, secondOperand_3);
            var candidates = db.ExistingIfcId(new IfcBooleanClippingResult(null, IfcId.Null, operator_1, firstOperand_2, secondOperand_3, hash___));

            // On a hash hit, Spawn returns the candidate with the smallest id without comparing
            // content any further; ids 12 and 7, for example, return 7.
            if (candidates != null) {
                return (IfcBooleanClippingResult)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            }

            // With no hit, the object is created at MaxIfcId plus one and registered explicitly,
            // because the private constructor does not register it.
            var created = new IfcBooleanClippingResult(db, new IfcId(db.MaxIfcId() + 1), operator_1, firstOperand_2, secondOperand_3, hash___);
            created.AddToDatabase();
            return created;
        }


        /// <summary>
        /// Reads Operator from index 0 and the operands from indices 1 and 2, with any missing
        /// position read as "$". The operands are parsed as select values with database. A failure
        /// is logged, sets ok to false and leaves a Null entry, and the object is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TryBooleanClippingResultFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
            var ok = true;
            string arg;

            arg = 0 < data.Count ? data[0] : "$";
            Entry<IfcBooleanOperator> operator_1;
            if (!ImportIO.TryFromIfcString(arg, out operator_1)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcBooleanClippingResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBooleanOperator> from " + arg));
                operator_1 = new Entry<IfcBooleanOperator>(DataEntry.Null, IfcBooleanOperator.NULL);
            }

            arg = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> firstOperand_2;
            if (!ImportIO.TrySelectFromIfcString(arg, database, out firstOperand_2)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcBooleanClippingResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + arg));
                firstOperand_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> secondOperand_3;
            if (!ImportIO.TrySelectFromIfcString(arg, database, out secondOperand_3)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcBooleanClippingResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + arg));
                secondOperand_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (ok, new IfcBooleanClippingResult(database, id, operator_1, firstOperand_2, secondOperand_3));
        }


        /// <summary>
        /// Writes the id, the entity keyword and the three attributes in the order the parser reads
        /// them, with the operands written as select values through Database.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOOLEANCLIPPINGRESULT(" +
        ImportIO.ToIfcString(Operator) + "," +
        ImportIO.SelectToIfcString(FirstOperand, Database) + "," +
        ImportIO.SelectToIfcString(SecondOperand, Database) + ");";
        }

        /// <summary>
        /// Returns the base list unchanged, since this class declares no attributes.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            var e = base.ReferencedIfcIds();
            return e;
        }


        /// <summary>
        /// Only the operand ids are looked up through map; Operator is an enum and is copied as is.
        /// The registering constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var firstOperand_2 = ImportExtensions.IfcIdCopy(FirstOperand, map);
            var secondOperand_3 = ImportExtensions.IfcIdCopy(SecondOperand, map);

            var _ = new IfcBooleanClippingResult(other, id, Operator, firstOperand_2, secondOperand_3);
        }


        /// <summary>
        /// Deep-copies once per source id. Operands are spawned first, and a hash match in target
        /// that passes DeepEquals is reused, trying candidates in ascending id order. Otherwise a
        /// copy is registered at the next free id and this object's add-ons are spawned onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {

                var firstOperand_2 = ImportExtensions.IfcIdSpawn(FirstOperand, Database, thisAddOns, target, targetAddOns, map);
                var secondOperand_3 = ImportExtensions.IfcIdSpawn(SecondOperand, Database, thisAddOns, target, targetAddOns, map);
                var contentHash___ = ComputeContentHash(Operator, firstOperand_2, secondOperand_3);
                var candidates = target.ExistingIfcId(new IfcBooleanClippingResult(null, IfcId.Null, Operator, firstOperand_2, secondOperand_3, contentHash___));

                if (candidates != null)
                    foreach (var id in candidates.OrderBy(x => x.Id)) {
                        var db = (IfcBooleanClippingResult)target.GetObject(id);
                        // Unlike in Spawn, a hash hit is confirmed here by DeepEquals, which
                        // follows the operands through both databases.
                        if (DeepEquals(thisAddOns, db, targetAddOns, false)) {
                            map.Add(IfcId, id);
                            return;
                        }
                    }

                var copy = new IfcBooleanClippingResult(target, new IfcId(target.MaxIfcId() + 1), Operator, firstOperand_2, secondOperand_3, contentHash___);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOn) && addOn != null)
                    foreach (var child in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        child.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {

        }


        /// <summary>
        /// With no guid or owner history, full equality reduces to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) {
            if (item is null) return false;
            var other = item as IfcBooleanClippingResult;
            if (other is null) return false;
            if (Operator != other.Operator) return false;
            if (FirstOperand != other.FirstOperand) return false;
            return SecondOperand == other.SecondOperand;
        }

        /// <summary>
        /// The operator contributes its data flag byte and, only when a value is present, its value
        /// byte. The operands are added through the shared entry helper, in the same order
        /// SameContent and DeepHash use.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3) {
            var c = new Obtevia.Crc32();
            c.Add((byte)operator_1.Data);
            if (operator_1.Data == DataEntry.Value) c.Add((byte)operator_1.Value);
            ImportIO.Add(c, firstOperand_2);
            ImportIO.Add(c, secondOperand_3);
            return c.Inverse;
        }


        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Uses the same order as ComputeContentHash, but hashes the operands through the objects
        /// they reference. The add-on list for this id, or null if there is none, is added last.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
            var c = new Obtevia.Crc32();
            c.Add((byte)Operator.Data);
            if (Operator.Data == DataEntry.Value) c.Add((byte)Operator.Value);
            ImportDeepComparison.AddDeepHash(c, Database, FirstOperand, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, SecondOperand, addOns);
            var addon = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addon, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Operator is compared directly. The operands, and then the add-on lists stored under each
        /// object's own id, are compared deeply across the two databases, so objects with different
        /// ids can still be equal.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item is null) return false;
            var other = item as IfcBooleanClippingResult;
            if (other is null) return false;
            if (Operator != other.Operator) return false;
            if (!ImportDeepComparison.DeepEquals(Database, FirstOperand, thisAddOns, other.Database, other.FirstOperand, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, SecondOperand, thisAddOns, other.Database, other.SecondOperand, itemAddOns)) return false;
            var addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var found) ? found : null;
            var otherAddon = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addon, thisAddOns, other.Database, otherAddon, itemAddOns, true);
        }
    } // class IfcBooleanClippingResult

} // NotIfc
