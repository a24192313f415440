/*
 * Represents one factor of a derived unit: a reference to another object (Unit) raised to an
 * integer Exponent, stored in an IfcDatabase under an IfcId. Instances come from parsed text, from
 * direct construction, or from Spawn, which reuses an existing object with matching content. Every
 * creation path computes the same CRC content hash and passes it to the base class. Copying to
 * another database either maps Ids one to one (AddCopyTo) or deduplicates against the target
 * (SpawnDeepCopyTo), which spawns the referenced unit first, then tests candidates with DeepEquals
 * and records the result in the shared Id map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Data type IfcDerivedUnitElement
    /// </summary>
    public sealed class IfcDerivedUnitElement : IfcBase
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDerivedUnitElement;
        }

        /// <summary>
        /// Reference to another object in the same database; it is the only field reported by
        /// ReferencedIfcIds and the only one remapped when copying.
        /// </summary>
        public readonly Entry<IfcId> Unit;
        public readonly Entry<int> Exponent;

        #region Constructors

        /// <summary>
        /// Registers the new object in the database straight after the private constructor stores
        /// the fields; Spawn and SpawnDeepCopyTo use the private constructor instead so they can
        /// look for duplicates first.
        /// </summary>
        public IfcDerivedUnitElement(IfcDatabase database, IfcId id,
            Entry<IfcId> unit_1, Entry<int> exponent_2
        ) : this(database, id, unit_1, exponent_2, ComputeContentHash(unit_1, exponent_2)) { AddToDatabase(); }

        /// <summary>
        /// Stores the fields and the precomputed hash without adding the object to the database;
        /// with a null database and IfcId.Null it serves as a lookup probe for ExistingIfcId.
        /// </summary>
        private IfcDerivedUnitElement(IfcDatabase database, IfcId id,
            Entry<IfcId> unit_1, Entry<int> exponent_2,
            uint contentHash
        ) : base(database, id, contentHash)
        {
            Unit = unit_1; Exponent = exponent_2;
        }

        // Construct from IIfcSimpleValue input arguments if the new instance is not already in the database:
        public static IfcDerivedUnitElement Spawn(IfcDatabase db,
            Entry<IfcId> unit_1, Entry<int> exponent_2
        )
        {
            // compute a content hash of the input arguments
            uint cHash = ComputeContentHash(unit_1, exponent_2);

            // check if there are already instances of this type with the same hasCode
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcDerivedUnitElement(null, NotIfc.IfcId.Null, unit_1, exponent_2, cHash));

            // reuse the instance with the smallest id, if there is one
            if (existingIds != null) return (IfcDerivedUnitElement)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));

            // if there is no existing instance with the same hashCode, create a new one
            var ifc = new IfcDerivedUnitElement(db, new IfcId(db.MaxIfcId() + 1), unit_1, exponent_2, cHash);
            // The private constructor did not register the object, so this call adds it, with an
            // Id one above the current maximum.
            ifc.AddToDatabase(); // new highest IFC Id for the new instance
            return ifc;
        }

        #endregion

        #region Constructor From String

        public static (bool, IfcBase) TryDerivedUnitElementFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string str; bool ok = true;
            // A missing position is read as '$'; for example, with a single data item the exponent
            // is parsed from '$'. On failure the error is logged, ok is cleared and a Null entry
            // is used, so parsing continues.
            str = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> unit_1)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDerivedUnitElement)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); unit_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> exponent_2)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDerivedUnitElement)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); exponent_2 = new Entry<int>(DataEntry.Null, 0); }

            // The object is built and added to the database even when ok is false, so the caller
            // receives both the flag and a partly Null instance.
            return (ok, new IfcDerivedUnitElement(database, id, unit_1, exponent_2));
        }


        #endregion

        #region To String

        // IFCDERIVEDUNITELEMENT(Unit,Exponent);
        public override string ToString()
        {
            // Writes the Id string, then the two fields in declaration order separated by a comma,
            // closed by ');'.
            return IfcId.ToIfcString() + "= IFCDERIVEDUNITELEMENT("
                + Unit.ToIfcString() + ","
                + Exponent.ToIfcString() + ");";
        }

        #endregion

        #region Referenced Id's

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields at most one Id: the Unit reference, and only when it holds a value and that
            // Id is not null.
            if (Unit.Data == DataEntry.Value)
            {
                IfcId unit_1 = Unit.Value;
                if (!unit_1.IsNull) yield return Unit.Value;
            }
        }

        #endregion

        #region AddCopyTo

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // get or create a new IfcId for the copy
            IfcId newIfc = IfcId.IfcIdCopy(map);

            // Unit is translated through the map while Exponent is copied as is; the public
            // constructor adds the copy to other without checking for an equal object.
            new IfcDerivedUnitElement(other, newIfc, Unit.IfcIdCopy(map), Exponent);
        }

        #endregion

        #region SpawnDeepCopyTo

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            // An object already in the map was copied or matched before, so repeated calls do
            // nothing.
            if (!map.ContainsKey(IfcId))
            {
                // The referenced unit is spawned into the target first, so the hash and probe
                // below use target-side Ids and can match objects already there.
                Entry<IfcId> unit_1 = Unit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<int> exponent_2 = Exponent;
                uint cHash = ComputeContentHash(unit_1, exponent_2);

                // search if we already have an IfcDerivedUnitElement with the same arguments
                IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcDerivedUnitElement(null, NotIfc.IfcId.Null, unit_1, exponent_2, cHash));
                // Candidates are tried in ascending Id order; the first one that is deep-equal,
                // add-ons included, is reused and mapped.
                if (existingIds != null)
                    foreach (IfcId id in existingIds.OrderBy(x => x.Id))
                    {
                        IfcDerivedUnitElement derivedUnitElement = (IfcDerivedUnitElement)target.GetObject(id);
                        if (DeepEquals(thisAddOns, derivedUnitElement, targetAddOns, false))
                        {
                            map.Add(IfcId, id); return;
                        }
                    }

                // if hashCode do not match or if there are no members with the same hashCode
                var copy = new IfcDerivedUnitElement(target, new IfcId(target.MaxIfcId() + 1), unit_1, exponent_2, cHash);
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, and those calls receive the
                // same map with the copy's Id as hook.
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> add_ons) && add_ons != null)
                    foreach (IfcBase ifc in add_ons.Select(id => Database.GetObject(id)).Where(x => x != null)) ifc.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }

        }
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId
        )
        {
        }

        #endregion

        #region SameData and SameContent

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow comparison: Unit is compared as an entry, so two objects pointing to different
        /// but equivalent units differ here, whereas DeepEquals compares the units themselves.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcDerivedUnitElement ifc
                && Unit == ifc.Unit
                && Exponent == ifc.Exponent
                ;
        }

        #endregion

        #region Compute Content Hash

        /// <summary>
        /// CRC over Unit, then Exponent, returned as Inverse; both constructors, Spawn and
        /// SpawnDeepCopyTo rely on it giving equal values for equal fields.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> unit_1, Entry<int> exponent_2)
        {
            var crc32 = new Crc32();
            crc32.Add(unit_1);
            crc32.Add(exponent_2);
            return crc32.Inverse;
        }

        #endregion

        #region Deep Hash and Deep Equals

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes the referenced unit through the database rather than by its Id, then adds a hash
        /// of this object's add-on set; with no entry in addOns a null list is passed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Unit, addOns);
            crc32.Add(Exponent);

            List<IfcId> add_ons =  (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, add_ons, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares Unit deeply across the two databases, Exponent by value, then the add-on sets,
        /// each looked up under its own object's Id in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // check that we have an input and  that it is of the right type
            if (item == null || !(item is IfcDerivedUnitElement ifc)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, ifc.Database, ifc.Unit, itemAddOns)) return false;
            if (Exponent != ifc.Exponent) return false;
            List<IfcId> add_ons_1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list_1)) ? list_1 : null;
            List<IfcId> add_ons_2 = (itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out List<IfcId> list_2)) ? list_2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, add_ons_1, thisAddOns, ifc.Database, add_ons_2, itemAddOns, true);
        }

        #endregion
    }
}
