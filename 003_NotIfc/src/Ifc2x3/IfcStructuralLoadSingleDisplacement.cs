/*
 * Holds a single displacement load, with three translational and three rotational components plus
 * a name reference, as an entity in an IfcDatabase. The public constructor, used by the STEP
 * parser and by AddCopyTo, registers the object at once. Spawn instead reuses an existing entity
 * with equal content or allocates the next free id. The CRC32 content hash over the seven fields
 * is computed before construction and handed to the base class. The class is not sealed and its
 * full constructor is protected. For that reason the equality methods also check ClassId, so a
 * derived instance reporting another class id never matches.
 */
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using static NotIfc.ImportIO;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc2x3
{
    public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
    {
        /// <summary>
        /// Translational components; a failed parse stores a null entry holding 0.
        /// </summary>
        public readonly Entry<double> DisplacementX;
        public readonly Entry<double> DisplacementY;
        public readonly Entry<double> DisplacementZ;
        /// <summary>
        /// Rotational components, treated exactly like the translational ones in parsing, hashing
        /// and comparison.
        /// </summary>
        public readonly Entry<double> RotationalDisplacementRX;
        public readonly Entry<double> RotationalDisplacementRY;
        public readonly Entry<double> RotationalDisplacementRZ;
        
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadSingleDisplacement;

        /// <summary>
        /// Registers the object in database right after the fields are set; the hash comes from the
        /// same seven arguments in the same order Spawn uses.
        /// </summary>
        public IfcStructuralLoadSingleDisplacement(IfcDatabase database, IfcId id, 
                        Entry<IfcId> name_1, 
                        Entry<double> displacementX_2, 
                        Entry<double> displacementY_3, 
                        Entry<double> displacementZ_4, 
                        Entry<double> rotationalDisplacementRX_5, 
                        Entry<double> rotationalDisplacementRY_6, 
                        Entry<double> rotationalDisplacementRZ_7) : this(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Sets fields without registering, so Spawn can build a detached probe with a null
        /// database and derived classes can call it; contentHash must come from ComputeContentHash
        /// of these arguments.
        /// </summary>
        protected IfcStructuralLoadSingleDisplacement(IfcDatabase database, IfcId id, 
                        Entry<IfcId> name_1, 
                        Entry<double> displacementX_2, 
                        Entry<double> displacementY_3, 
                        Entry<double> displacementZ_4, 
                        Entry<double> rotationalDisplacementRX_5, 
                        Entry<double> rotationalDisplacementRY_6, 
                        Entry<double> rotationalDisplacementRZ_7, 
                        uint contentHash) : base(database, id, name_1, contentHash)
        {
            DisplacementX = displacementX_2;
            DisplacementY = displacementY_3;
            DisplacementZ = displacementZ_4;
            RotationalDisplacementRX = rotationalDisplacementRX_5;
            RotationalDisplacementRY = rotationalDisplacementRY_6;
            RotationalDisplacementRZ = rotationalDisplacementRZ_7;
        }

        /// <summary>
        /// Deduplicates by content: the database is asked for entities equal to a detached probe,
        /// and the lowest matching id wins, e.g. matches #12 and #7 give #7.
        /// </summary>
        public static IfcStructuralLoadSingleDisplacement Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7)
        {
            var ch = ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7);
            // The probe exists only for this lookup and is never added to db.
            var equals = db.ExistingIfcId(new IfcStructuralLoadSingleDisplacement(null, IfcId.Null, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, ch));
            if (equals != null)
            {
                // The returned object is shared with any other caller that spawned the same
                // content.
                return (IfcStructuralLoadSingleDisplacement)db.GetObject(new IfcId(equals.Select(x => x.Id).Min()));
            }
            // With no match the id is MaxIfcId()+1, e.g. a maximum of 40 gives #41. AddToDatabase
            // is called here because the protected constructor does not register.
            var o = new IfcStructuralLoadSingleDisplacement(db, new IfcId(db.MaxIfcId() + 1), name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, ch);
            o.AddToDatabase();
            return o;
        }
        
        /// <summary>
        /// Reads the seven attributes in positional order: name, X, Y, Z, RX, RY, RZ. Each failure
        /// logs a warning naming the record id and the text, then sets ok to false. It also
        /// substitutes a null entry, so one bad field does not stop the rest from being read.
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryStructuralLoadSingleDisplacementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
            {
                var ok = true;
                // Positions beyond data.Count are read as "$"; with four attributes, for example,
                // RX, RY and RZ are all parsed from "$".
                var currentString = 0 < data.Count ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> name_1))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {currentString}");
                    // The fallback lets construction proceed after a failed name parse.
                    name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                currentString = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> displacementX_2))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    displacementX_2 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> displacementY_3))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    displacementY_3 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> displacementZ_4))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    displacementZ_4 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> rotationalDisplacementRX_5))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    rotationalDisplacementRX_5 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> rotationalDisplacementRY_6))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    rotationalDisplacementRY_6 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 6 < data.Count ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> rotationalDisplacementRZ_7))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadSingleDisplacement {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    rotationalDisplacementRZ_7 = new Entry<double>(DataEntry.Null, 0);
                }
                // The entity is built and registered whatever ok is, so the caller must check the
                // flag to learn whether any field was replaced.
                return (ok, new IfcStructuralLoadSingleDisplacement(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7));
            }
        // override object.ToString
        public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCSTRUCTURALLOADSINGLEDISPLACEMENT({Name.SelectToIfcString(Database)},{DisplacementX.ToIfcString()},{DisplacementY.ToIfcString()},{DisplacementZ.ToIfcString()},{RotationalDisplacementRX.ToIfcString()},{RotationalDisplacementRY.ToIfcString()},{RotationalDisplacementRZ.ToIfcString()});";

        /// <summary>
        /// The six components are numbers, not ids, so the base class's list is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        // Copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only this object's id and its Name are translated through map; the public
            // constructor then recomputes the hash and registers the copy in other.
            var id = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadSingleDisplacement(other, id, 
                         name_1,
                         DisplacementX,
                         DisplacementY,
                         DisplacementZ,
                         RotationalDisplacementRX,
                         RotationalDisplacementRY,
                         RotationalDisplacementRZ);
        }


        /// <summary>
        /// For this type, same data and same content are one test.
        /// </summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        /// <summary>
        /// Name is compared as an entry, not by the entity it points to. The ClassId test rejects
        /// derived instances that report another class id, even though the is-test accepts them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadSingleDisplacement s &&
                IfcClassId.IfcStructuralLoadSingleDisplacement == s.ClassId() && 
                this.Name == s.Name && 
                this.DisplacementX == s.DisplacementX && 
                this.DisplacementY == s.DisplacementY && 
                this.DisplacementZ == s.DisplacementZ && 
                this.RotationalDisplacementRX == s.RotationalDisplacementRX && 
                this.RotationalDisplacementRY == s.RotationalDisplacementRY && 
                this.RotationalDisplacementRZ == s.RotationalDisplacementRZ)
            { return true; }
            return false;
        }

        /// <summary>
        /// Order is name, X, Y, Z, RX, RY, RZ. The constructor and Spawn both use this one method,
        /// so equal content always yields equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(displacementX_2);
            hash.Add(displacementY_3);
            hash.Add(displacementZ_4);
            hash.Add(rotationalDisplacementRX_5);
            hash.Add(rotationalDisplacementRY_6);
            hash.Add(rotationalDisplacementRZ_7);
            return hash.Inverse;
        }

        // AddOn
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();


        // deep comparison

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)

        {
            // Name is hashed through the database, so equal referenced content hashes alike
            // whatever its id; the six components are hashed by value.
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            hash.Add(DisplacementX);
            hash.Add(DisplacementY);
            hash.Add(DisplacementZ);
            hash.Add(RotationalDisplacementRX);
            hash.Add(RotationalDisplacementRY);
            hash.Add(RotationalDisplacementRZ);
            // Add-ons registered under this id are folded in last; a null map or no entry gives
            // null.
            var exp = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, exp, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Follows DeepHash's order: type and class id first, then a deep Name comparison across
        /// both databases. The six components are compared by value after that, and both add-on
        /// sets last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLoadSingleDisplacement e)) return false;
            // Needed because the is-test also accepts derived types; a derived object with another
            // class id returns false here.
            if (IfcClassId.IfcStructuralLoadSingleDisplacement != e.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)e.Database, e.Name, itemAddOns)) return false;
            if (DisplacementX != e.DisplacementX) return false;
            if (DisplacementY != e.DisplacementY) return false;
            if (DisplacementZ != e.DisplacementZ) return false;
            if (RotationalDisplacementRX != e.RotationalDisplacementRX) return false;
            if (RotationalDisplacementRY != e.RotationalDisplacementRY) return false;
            if (RotationalDisplacementRZ != e.RotationalDisplacementRZ) return false;
            // Each side looks up its own id in its own add-on map; null on either side is passed
            // through to DeepEqualsExpressSet.
            var exp = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l) ? l : null;
            var entityExp = itemAddOns != null && itemAddOns.TryGetValue(e.IfcId, out var entityL) ? entityL : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, exp, thisAddOns, e.Database, entityExp, itemAddOns, true);
        }

    }
}
