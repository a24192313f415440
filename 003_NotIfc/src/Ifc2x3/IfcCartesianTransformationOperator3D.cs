/*
 * Holds a 3D Cartesian transformation operator as an immutable record. Beyond the 2D operator's
 * Axis1, Axis2, LocalOrigin and Scale, it has a third optional axis reference, Axis3, which takes
 * part in hashing, copying, reference listing and every comparison. A CRC32 content hash over all
 * five entries is computed before the base constructor runs, and Spawn reuses it to find an equal
 * stored record before creating one. Records also come from parsing IFC text and from AddCopyTo,
 * which rebuilds the record in another database with remapped references. The shallow check
 * (SameContent) compares entries directly, while the deep pair (DeepHash, DeepEquals) follows
 * references and add-on lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An operator that handles axis-conversion and scaling often used in sweeping operations.
    ///
    ///             ATTRIBUTES
    /// Axis1 :
    ///           Custom direct mapping to IFC4 Axis1
    ///                        END-ATTRIBUTES
    /// Axis2 :
    ///           Custom direct mapping to IFC4 Axis2
    ///                        END-ATTRIBUTES
    /// LocalOrigin :
    ///           Custom direct mapping to IFC4 LocalOrigin
    ///                        END-ATTRIBUTES
    /// Scale :
    ///           Custom direct mapping to IFC4 Scale
    ///                        END-ATTRIBUTES
    /// Axis3 :
    ///           Custom direct mapping to IFC4 Axis
    ///                        END-ATTRIBUTES
    ///
    /// It is conditional whether the operator defines a non-uniform scaling
    /// or a left-handed axis conversion, or non-uniform scaling and a left-handed axis conversion,
    /// for details see the definition of entity IfcCartesianTransformationOperator3DnonUniform.
    ///
    /// The algorithm to map the parameters of the operator is defined in the IfcCartesianOperator (IFC4).
    /// </summary>
    public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator
    {

        /// <summary>
        /// Custom direct mapping to IFC4 Axis
        /// </summary>
        public readonly Entry<IfcId> Axis3;

        /// <inheritdoc />
        public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator3D;

        //If additional constructors are added, also update the list in IfcCartesianTransformationOperator

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcCartesianTransformationOperator3D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5)
            : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5))
        {
            // Registration lives only here. The helper constructor skips it, which lets Spawn
            // build a probe with a null database and lets a subclass register once from its own
            // public constructor.
            AddToDatabase();
        }
        ///Helper constructor
        protected IfcCartesianTransformationOperator3D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, uint contentHash)
            : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash)
        {
            // Axis3 is stored by this class. Axis1, Axis2, LocalOrigin and Scale are passed on to
            // the base constructor.
            Axis3 = axis3_5;
        }

        /// <summary>
        /// The original constructor, checking if it exists in the database first, and returning it if so
        /// </summary>
        new public static IfcCartesianTransformationOperator3D Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5)
        {
            // Axis3 is part of the hash. Two operators that differ only in Axis3 therefore get
            // different hashes, as well as failing SameContent.
            var hash = IfcCartesianTransformationOperator3D.ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5);
            // The probe is built through the helper constructor with no database and a null id, so
            // it is not registered. It only supplies content for ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcCartesianTransformationOperator3D(null, IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, hash));
            if (existing != null)
            {
                // The oldest match, taken as the smallest id, is returned: ids 30 and 18 give 18.
                var oldest = new IfcId(existing.Select(x => x.Id).Min());
                // The cast relies on the object stored under that id being of this class.
                return (IfcCartesianTransformationOperator3D)db.GetObject(oldest);
            }
            // The new id is the current maximum plus one: a highest id of 99 gives 100.
            var obj = new IfcCartesianTransformationOperator3D(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, hash);
            // Needed because this helper constructor does not add the object to the database.
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Convert from list of IFC strings to object - used from parsing
        /// </summary>
        public static (bool, IfcBase) TryCartesianTransformationOperator3DFromIfcString(IfcDatabase database, IfcId id, QGuid idG, List<string> data)
        {
            bool ok = true;
            string s;
            // An absent argument is read as "$", the IFC unset marker, so a four-item list still
            // reaches the Axis3 step.
            s = data.Count > 0 ? data[0] : "$"; //Axis1
            // A failed parse is logged, clears ok and leaves a null entry, so parsing continues
            // with the next attribute.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis1)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator3D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; //Axis2
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis2)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator3D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; //LocalOrigin
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entLocalOrigin)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator3D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entLocalOrigin = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; //Scale
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entScale)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator3D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); entScale = new Entry<double>(DataEntry.Null, 0); }
            // Axis3 is the fifth argument, after Scale, matching the order written by ToString.
            s = data.Count > 4 ? data[4] : "$"; //Axis3
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis3)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator3D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The record is created and registered even when ok is false, so the caller decides
            // what to do with a partly parsed record.
            return (ok, new IfcCartesianTransformationOperator3D(database, id, entAxis1, entAxis2, entLocalOrigin, entScale, entAxis3));
        }

        /// <inheritdoc/>
        public override string ToString() =>
            ImportIO.ToIfcString(this.IfcId) + "= IFCCARTESIANTRANSFORMATIONOPERATOR3D(" +
            ImportIO.ToIfcString(Axis1) + "," +
            ImportIO.ToIfcString(Axis2) + "," +
            ImportIO.ToIfcString(LocalOrigin) + "," +
            ImportIO.ToIfcString(Scale) + "," +
            ImportIO.ToIfcString(Axis3) + ");";

        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then Axis3.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // Axis3 is yielded only when its entry holds a value and that id is not null. An unset
            // Axis3, or one holding a null id, adds nothing.
            if (Axis3.Data == DataEntry.Value) { var id = Axis3.Value; if (!id.IsNull) yield return Axis3.Value; }
        }


        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The record's own id and all four reference entries go through the same map, so the
            // copy refers to copied targets.
            var newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var axis1_1 = ImportExtensions.IfcIdCopy(Axis1, map);
            var axis2_2 = ImportExtensions.IfcIdCopy(Axis2, map);
            var localOrigin_3 = ImportExtensions.IfcIdCopy(LocalOrigin, map);
            // Scale is numeric and copied unchanged.
            var scale_4 = Scale;
            var axis3_5 = ImportExtensions.IfcIdCopy(Axis3, map);
            // The public constructor adds the copy to other, so the new object need not be stored
            // here.
            new IfcCartesianTransformationOperator3D(other, newId, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5);
        }

        /// <inheritdoc />
        public override bool SameData(IIfcBase item) => SameContent(item); //as immutable, same is the same

        /// <inheritdoc />
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcCartesianTransformationOperator3D other)) return false;
            // The ClassId comparison keeps a subclass instance from matching, even though it
            // passes the type test above.
            return IfcClassId.IfcCartesianTransformationOperator3D == other.ClassId() && Axis1 == other.Axis1 && Axis2 == other.Axis2 && LocalOrigin == other.LocalOrigin && Scale == other.Scale
                && Axis3 == other.Axis3;
        }

        /// <summary>
        /// ComputeContentHash
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5)
        {
            // Entries are added in attribute order, with Axis3 last. The constructor and Spawn
            // share this function, so they always agree on the hash.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, axis1_1);
            ImportIO.Add(crc, axis2_2);
            ImportIO.Add(crc, localOrigin_3);
            ImportIO.Add(crc, scale_4);
            ImportIO.Add(crc, axis3_5);
            return crc.Inverse;
        }

        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Reference entries are hashed through AddDeepHash with the database and add-on map,
            // while Scale is added directly as a value.
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Axis1, addOns);
            crc.AddDeepHash(Database, Axis2, addOns);
            crc.AddDeepHash(Database, LocalOrigin, addOns);
            ImportIO.Add(crc, Scale);
            // Axis3 is added after Scale, following the attribute order used throughout this
            // class.
            crc.AddDeepHash(Database, Axis3, addOns);

            // A null map or a missing entry for this id both yield null.
            var thisAddOns = addOns is null ? null : (addOns.TryGetValue(this.IfcId, out var _t) ? _t : null);
            // Mixing in the add-on set's hash lets records that differ only in add-ons get
            // different hashes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

            return crc.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCartesianTransformationOperator3D i)) return false;
            // Subclass instances pass the type test above, so this check is what limits equality
            // to exactly this class.
            if (IfcClassId.IfcCartesianTransformationOperator3D != i.ClassId()) return false; //class must be the same for equality

            // Comparison follows DeepHash's field order and returns false at the first mismatch.
            if (!ImportDeepComparison.DeepEquals(Database, Axis1, thisAddOns, i.Database, i.Axis1, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Axis2, thisAddOns, i.Database, i.Axis2, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LocalOrigin, thisAddOns, i.Database, i.LocalOrigin, itemAddOns)) return false;
            // Scale is numeric, so it is compared by value with no deep lookup.
            if (Scale != i.Scale) return false;
            // Axis3 is compared deeply like the other references, using each side's own database
            // and add-on map.
            if (!ImportDeepComparison.DeepEquals(Database, Axis3, thisAddOns, i.Database, i.Axis3, itemAddOns)) return false;

            // Each record's add-ons are taken from its own map under its own id, since the two
            // records may sit in different databases.
            var thisAddOnsForThis = thisAddOns is null ? null : (thisAddOns.TryGetValue(this.IfcId, out var _t) ? _t : null);
            var thisAddOnsForOther = itemAddOns is null ? null : (itemAddOns.TryGetValue(i.IfcId, out var _o) ? _o : null);
            // After all five entries match, the two add-on sets decide the result.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsForThis, thisAddOns, i.Database, thisAddOnsForOther, itemAddOns, true);
        }
    }
}
