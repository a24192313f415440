/*
 * Holds a 2D Cartesian transformation operator as an immutable record. It has three optional
 * references (Axis1, Axis2, LocalOrigin) and an optional Scale, and it is kept in an IfcDatabase.
 * A CRC32 content hash over the four entries is computed before the base constructor runs, so
 * construction and Spawn derive the same value from the same inputs. Records come from parsing IFC
 * text, from Spawn (which returns a matching stored record if one exists), or from AddCopyTo
 * (which rebuilds the record in another database with remapped ids). SameContent compares entries
 * directly, while DeepHash and DeepEquals follow references and add-on lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An operator to manage axis-conversion and scaling often used in surfaces of revolution.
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
    ///
    /// It is conditional whether the operator defines a non-uniform scaling
    /// or a left-handed axis conversion, for details see the definition of
    /// entity IfcCartesianTransformationOperator2DnonUniform.
    ///
    /// The algorithm to map the parameters of the operator is defined in the IfcCartesianOperator (IFC4).
    /// </summary>
    public class IfcCartesianTransformationOperator2D : IfcCartesianTransformationOperator
    {

        /// <inheritdoc />
        public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator2D;

        //If additional constructors are added, also update the list in IfcCartesianTransformationOperator

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcCartesianTransformationOperator2D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4)
            : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4))
        {
            // Only this public constructor registers the object. A subclass such as the nonUniform
            // operator chains to the helper constructor instead, so it is registered once by its
            // own public constructor, and Spawn can build an unregistered probe.
            AddToDatabase();
        }
        ///Helper constructor
        protected IfcCartesianTransformationOperator2D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, uint contentHash)
            : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash)
        {
            //nothing extra
        }

        /// <summary>
        /// The original constructor, checking if it exists in the database first, and returning it if so
        /// </summary>
        new public static IfcCartesianTransformationOperator2D Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4)
        {
            // Uses the same hash function as the public constructor, so the probe's hash equals
            // that of any record built from equal entries.
            var hash = IfcCartesianTransformationOperator2D.ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4);
            // The probe has a null database and a null id and goes through the helper constructor,
            // so it is never registered. It only carries the content that ExistingIfcId looks for.
            var existing = db.ExistingIfcId(new IfcCartesianTransformationOperator2D(null, IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, hash));
            if (existing != null)
            {
                // When several matching records exist, the smallest id wins: matches with ids 12
                // and 7 return the object with id 7.
                var oldest = new IfcId(existing.Select(x => x.Id).Min());
                // The cast requires the object stored under that id to be of this class.
                return (IfcCartesianTransformationOperator2D)db.GetObject(oldest);
            }
            // A new id is one past the current maximum: if the highest id in the database is 41,
            // the new record gets 42.
            var obj = new IfcCartesianTransformationOperator2D(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, hash);
            // Registered explicitly because the helper constructor used here does not call
            // AddToDatabase.
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Convert from list of IFC strings to object - used from parsing
        /// </summary>
        public static (bool, IfcBase) TryCartesianTransformationOperator2DFromIfcString(IfcDatabase database, IfcId id, QGuid idG, List<string> data)
        {
            bool ok = true;
            string s;
            // Missing trailing arguments are read as "$", the IFC marker for an unset value. A
            // list with only three items therefore still reaches the Scale step without an index
            // error.
            s = data.Count > 0 ? data[0] : "$"; //Axis1
            // On a parse failure the error is reported, ok becomes false, and a null entry is
            // substituted so the remaining attributes are still read.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis1)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; //Axis2
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis2)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; //LocalOrigin
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entLocalOrigin)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entLocalOrigin = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; //Scale
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entScale)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2D + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); entScale = new Entry<double>(DataEntry.Null, 0); }
            // The object is built and registered through the public constructor even when ok is
            // false, so callers must check the flag themselves.
            return (ok, new IfcCartesianTransformationOperator2D(database, id, entAxis1, entAxis2, entLocalOrigin, entScale));
        }

        /// <inheritdoc/>
        public override string ToString() =>
            ImportIO.ToIfcString(this.IfcId) + "= IFCCARTESIANTRANSFORMATIONOPERATOR2D(" +
            ImportIO.ToIfcString(Axis1) + "," +
            ImportIO.ToIfcString(Axis2) + "," +
            ImportIO.ToIfcString(LocalOrigin) + "," +
            ImportIO.ToIfcString(Scale) + ");";

        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // This class adds no references of its own, so it yields exactly what the base yields.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }


        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The record's own id and each of its three reference entries are translated through
            // the same map, so the copy points at the copied targets.
            var newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var axis1_1 = ImportExtensions.IfcIdCopy(Axis1, map);
            var axis2_2 = ImportExtensions.IfcIdCopy(Axis2, map);
            var localOrigin_3 = ImportExtensions.IfcIdCopy(LocalOrigin, map);
            // Scale is a number, not a reference, so it is carried over unchanged.
            var scale_4 = Scale;
            // The public constructor registers the copy in other, which is why the result is not
            // kept.
            new IfcCartesianTransformationOperator2D(other, newId, axis1_1, axis2_2, localOrigin_3, scale_4);
        }

        /// <inheritdoc />
        public override bool SameData(IIfcBase item) => SameContent(item); //as immutable, same is the same

        /// <inheritdoc />
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcCartesianTransformationOperator2D other)) return false;
            // The class id test rejects subclasses such as the nonUniform operator. They pass the
            // type test above but report a different ClassId, so they never count as the same
            // content.
            return IfcClassId.IfcCartesianTransformationOperator2D == other.ClassId() && Axis1 == other.Axis1 && Axis2 == other.Axis2 && LocalOrigin == other.LocalOrigin && Scale == other.Scale;
        }

        /// <summary>
        /// ComputeContentHash
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4)
        {
            // Entries are added in attribute order. Both the public constructor and Spawn call
            // this function, so both see the same order.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, axis1_1);
            ImportIO.Add(crc, axis2_2);
            ImportIO.Add(crc, localOrigin_3);
            ImportIO.Add(crc, scale_4);
            return crc.Inverse;
        }

        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Reference entries go through AddDeepHash with the database and add-on map, while
            // Scale is added directly as a value.
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Axis1, addOns);
            crc.AddDeepHash(Database, Axis2, addOns);
            crc.AddDeepHash(Database, LocalOrigin, addOns);
            ImportIO.Add(crc, Scale);

            // A null add-on map and a map without this record's id both give null here.
            var thisAddOns = addOns is null ? null : (addOns.TryGetValue(this.IfcId, out var _t) ? _t : null);
            // The hash of this record's add-on set is mixed in, so two records that differ only in
            // add-ons can hash differently.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

            return crc.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCartesianTransformationOperator2D i)) return false;
            if (IfcClassId.IfcCartesianTransformationOperator2D != i.ClassId()) return false; //class must be the same for equality

            // Fields are checked in the same order DeepHash uses, and the check stops at the first
            // difference.
            if (!ImportDeepComparison.DeepEquals(Database, Axis1, thisAddOns, i.Database, i.Axis1, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Axis2, thisAddOns, i.Database, i.Axis2, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LocalOrigin, thisAddOns, i.Database, i.LocalOrigin, itemAddOns)) return false;
            // Scale is compared by value because it holds no reference to resolve.
            if (Scale != i.Scale) return false;

            // Each side's add-ons are looked up in its own map under its own id, since the two
            // records may come from different databases.
            var thisAddOnsForThis = thisAddOns is null ? null : (thisAddOns.TryGetValue(this.IfcId, out var _t) ? _t : null);
            var thisAddOnsForOther = itemAddOns is null ? null : (itemAddOns.TryGetValue(i.IfcId, out var _o) ? _o : null);
            // Entries alone are not enough for equality; the two add-on sets must also compare
            // equal.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsForThis, thisAddOns, i.Database, thisAddOnsForOther, itemAddOns, true);
        }
    }
}
