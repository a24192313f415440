using System.Collections.Generic;
using System;
using System.Linq;
using Obtevia;
using System.Collections;
using System.Diagnostics.Contracts;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// IFC entity IfcRectangularTrimmedSurface is immutable.
    /// <para>Section 6.6.2.4.1 Rectangular trimmed surface.
    /// </para>
    /// </summary>
    public sealed class IfcRectangularTrimmedSurface : IfcBoundedSurface
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcRectangularTrimmedSurface; }
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<IfcId> BasisSurface;
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<double> U1;
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<double> V1;
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<double> U2;
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<double> V2;
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<bool> Usense;
        /// <summary>
        /// IFC signature is (BasisSurface: IfcSurface, U1: REAL, V1: REAL, U2: REAL, V2: REAL, Usense: BOOLEAN, Vsense: BOOLEAN)
        /// 
        /// </summary>
        public readonly Entry<bool> Vsense;

        /// <summary>
        /// Constructor with all data values, to be called only from Database constructors.
        /// This constructor fills in the content hash and adds the instance to the database.
        /// </summary>
        public IfcRectangularTrimmedSurface(IfcDatabase database, IfcId id,
            Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7)
            : this(database, id,
                   basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7, ComputeContentHash(basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7))
        {
            // The content hash is computed in the chained constructor before this call, so the
            // database can index the instance by it straight away.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor with contenthash.
        /// This constructor does not add the instance to the database.
        /// </summary>
        private IfcRectangularTrimmedSurface(IfcDatabase database, IfcId id,
            Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7, uint contentHash)
            : base(database, id, contentHash)
        {
            BasisSurface = basisSurface_1;
            U1 = u1_2;
            V1 = v1_3;
            U2 = u2_4;
            V2 = v2_5;
            Usense = usense_6;
            Vsense = vsense_7;
        }

        /// <summary>
        /// Spawns an instance. If a similar existing instance is found in the database, this instance will be returned instead.
        /// </summary>
        public static IfcRectangularTrimmedSurface Spawn(IfcDatabase db,
            Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7)
        {
            // generate proto-instance with negative Id and compute hash for it
            var contentHash = ComputeContentHash(basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7);

            // see if there is a matching existing object
            var matches = db.ExistingIfcId(new IfcRectangularTrimmedSurface(null, IfcId.Null,
                basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7, contentHash));
            // A null result means nothing with this content exists yet, so a new instance is
            // created below.
            if (matches != null)
            {
                // Several stored instances can share this content hash and content, so the one
                // with the smallest Id is returned, which keeps the choice the same on every call.
                return (IfcRectangularTrimmedSurface)db.GetObject(new IfcId(matches.Select(x => x.Id).Min())); //technically not too clean, but it works...
            }

            // fill in a proper Id and add to database
            var ifcRectangularTrimmedSurface = new IfcRectangularTrimmedSurface(db, new IfcId(db.MaxIfcId() + 1),
                basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7, contentHash);
            // The private constructor does not register the instance, so it is added here once the
            // real Id is set.
            ifcRectangularTrimmedSurface.AddToDatabase();
            return ifcRectangularTrimmedSurface;
        }

        /// <summary>
        /// Creates an instance from ifc file data. This method is meant for internal use only as it does not do any checks whether the instance
        /// can or should be added to the database. Use this method only when parsing ifc file data.
        /// </summary>
        public static (bool, IfcBase) TryRectangularTrimmedSurfaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            var result = true; string value;
            // A missing trailing attribute is read as "$", so a short data list is parsed as null
            // attributes rather than going out of range.
            value = data.Count < 1 ? "$" : data[0];
            // On a parse failure the attribute becomes a null entry and the error is reported, so
            // the instance is still built and the false result tells the caller.
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> p0)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); p0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // BasisSurface
            value = data.Count < 2 ? "$" : data[1];
            if (!ImportIO.TryFromIfcString(value, out Entry<double> p1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + value); p1 = new Entry<double>(DataEntry.Null, 0d); } // U1
            value = data.Count < 3 ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(value, out Entry<double> p2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + value); p2 = new Entry<double>(DataEntry.Null, 0d); } // V1
            value = data.Count < 4 ? "$" : data[3];
            if (!ImportIO.TryFromIfcString(value, out Entry<double> p3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + value); p3 = new Entry<double>(DataEntry.Null, 0d); } // U2
            value = data.Count < 5 ? "$" : data[4];
            if (!ImportIO.TryFromIfcString(value, out Entry<double> p4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + value); p4 = new Entry<double>(DataEntry.Null, 0d); } // V2
            value = data.Count < 6 ? "$" : data[5];
            if (!ImportIO.TryFromIfcString(value, out Entry<bool> p5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + value); p5 = new Entry<bool>(DataEntry.Null, false); } // Usense
            value = data.Count < 7 ? "$" : data[6];
            if (!ImportIO.TryFromIfcString(value, out Entry<bool> p6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + value); p6 = new Entry<bool>(DataEntry.Null, false); } // Vsense
            // The public constructor is used here, so even a partly failed parse adds the instance
            // under the file's own Id.
            return (result, new IfcRectangularTrimmedSurface(database, id, p0, p1, p2, p3, p4, p5, p6)); // note: the instance is constructed and added to the database here.
        }

        /// <summary>
        /// Returns the ifc file representation of an instance.
        /// </summary>
        public override string ToString()
        {
            string s = this.IfcId.ToIfcString() + "= IFCRECTANGULARTRIMMEDSURFACE(" +
                    BasisSurface.ToIfcString() + "," +
                    U1.ToIfcString() + "," +
                    V1.ToIfcString() + "," +
                    U2.ToIfcString() + "," +
                    V2.ToIfcString() + "," +
                    Usense.ToIfcString() + "," +
                    Vsense.ToIfcString() + ");";
            return s;
        }

        /// <summary>
        /// Returns IfcIds to IFC entities that are referenced by this instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // A null entry or a null Id is never yielded, so callers only see real references.
            if (BasisSurface.Data == DataEntry.Value) { var id = BasisSurface.Value; if (!id.IsNull) { yield return BasisSurface.Value; } }
        }

        /// <summary>
        /// Adds a copy to another database and applies the provided mapping to the added instance.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The instance's own Id and the basis surface reference are remapped into the target
            // database, while the plain numbers and flags are copied as they are.
            var newId = IfcId.IfcIdCopy(map);
            var basisSurface_1 = BasisSurface.IfcIdCopy(map);

              // The result is not kept because the public constructor registers the copy in the
              // target database itself.
              new IfcRectangularTrimmedSurface(other, newId,
                    basisSurface_1, U1, V1, U2, V2, Usense, Vsense);
        }

        /// <summary>
        /// Returns 'true' if the provided item is the same entity as this instance.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns 'true' if the provided item has the same content as this instance.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcRectangularTrimmedSurface;
            if (other == null) return false;
            // Entries are compared by value, so the same basis surface Id and equal numbers and
            // flags count as the same content.
            if (BasisSurface != other.BasisSurface) return false;
            if (U1 != other.U1) return false;
            if (V1 != other.V1) return false;
            if (U2 != other.U2) return false;
            if (V2 != other.V2) return false;
            if (Usense != other.Usense) return false;
            if (Vsense != other.Vsense) return false;
            return true;
        }

        /// <summary>
        /// Computes the 32-bit content hash for a new instance based on the values of its type-defining attributes (its content).
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7)
        {
            // The attributes are hashed in signature order and in the same order as SameContent
            // compares them, so equal content always gives an equal hash.
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, basisSurface_1);
            ImportIO.Add(hash, u1_2);
            ImportIO.Add(hash, v1_3);
            ImportIO.Add(hash, u2_4);
            ImportIO.Add(hash, v2_5);
            ImportIO.Add(hash, usense_6);
            ImportIO.Add(hash, vsense_7);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns IfcIds that add content to this instance instead of being referenced from this instance.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
              // This entity has no add-ons of its own.
              return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Computes a 32-bit hash that needs to be consistent with <see cref="DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/>.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            // The basis surface is hashed through its referenced content, not its Id, so equal
            // surfaces in different databases hash the same.
            ImportDeepComparison.AddDeepHash(hash, Database, BasisSurface, addOns);
            ImportIO.Add(hash, U1);
            ImportIO.Add(hash, V1);
            ImportIO.Add(hash, U2);
            ImportIO.Add(hash, V2);
            ImportIO.Add(hash, Usense);
            ImportIO.Add(hash, Vsense);
            List<IfcId> thisAddOnTo = null;
            // Add-ons registered for this Id still count toward the hash even though AddOnTo is
            // empty.
            if (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns))
            {
                thisAddOnTo = thisAddOns;
            }
            // if callAsAddOn, do not change the virtual global list, since that would break automatic detection of more level of add-ons
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));// AddOnTo add-ons are always shared
            return hash.Inverse;
        }

        /// <summary>
        /// Returns whether the provided object is the same as this.
        /// Shared add-ons are assumed to be the same in both this and item, and therefore not re-compared (to support recursive behaviour).
        /// Returns true if the objects are deeply equal (see <see cref="IDeepComparisonIfcBase.DeepEquals"/> for details).
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcRectangularTrimmedSurface;
            if (other == null) return false;
            // The basis surface is compared deeply and across databases, in the same order and
            // with the same fields as DeepHash.
            if (!ImportDeepComparison.DeepEquals(Database, BasisSurface, thisAddOns, other.Database, other.BasisSurface, itemAddOns)) return false;
            if (U1 != other.U1) return false;
            if (V1 != other.V1) return false;
            if (U2 != other.U2) return false;
            if (V2 != other.V2) return false;
            if (Usense != other.Usense) return false;
            if (Vsense != other.Vsense) return false;
            List<IfcId> thisAddOnTo = null;
            // The add-on list is looked up under each side's own Id, so the two sides may come
            // from different databases.
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddOns))
            {
                thisAddOnTo = _thisAddOns;
            }
            List<IfcId> otherAddOnTo = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _otherAddOns))
            {
                otherAddOnTo = _otherAddOns;
            }
            // if callAsAddOn, do not change the virtual global list, since that would break automatic detection of more level of add-ons
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true)) return false; // AddOnTo add-ons are always shared
            return true;
        }
    }
}
