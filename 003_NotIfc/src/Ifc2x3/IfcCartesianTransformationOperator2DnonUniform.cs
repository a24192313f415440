using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// By semantics of the supertype, there are three types of transformations which
    /// place on this subtype: For handling a left-handed axis-conversion the additional
    /// Scale2 is used in order to reflect the entities defined along Axis2.
    /// For scaling that is non-uniform along Axis1 and Axis2 resp. Axis3 without skewing
    /// another scaling factor Scale2 applied to the appropriate axis is provided. The
    /// resulting coordinates in the space defined by Axis1/2 are then written into the
    /// 3rd value of the cartesian_point to give the paramatrized value of the point on a
    /// parametrized curve, or into the 2nd and 3rd values in terms of a surface paramatrization.
    ///
    ///             ATTRIBUTES
    /// Scale2 :
    ///           Custom direct mapping to IFC4 Scale2
    ///                        END-ATTRIBUTES
    ///
    /// The algorithm to map the parameters of the operator is defined in the IfcCartesianOperator (IFC4).
    /// </summary>
    public sealed class IfcCartesianTransformationOperator2DnonUniform : IfcCartesianTransformationOperator2D
    {
        // fields
        public readonly Entry<double> Scale2;

        /// <inheritdoc />
        public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator2DnonUniform;

        //If additional constructors are added, also update the list in IfcCartesianTransformationOperator

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcCartesianTransformationOperator2DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5)
            : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5))
        {
            // Only this public constructor registers; the private helper is used by Spawn and for
            // the lookup probe that must stay outside the database.
            AddToDatabase();
        }
        ///Helper constructor
        private IfcCartesianTransformationOperator2DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5, uint contentHash)
            : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash)
        {
            // Scale2 is assigned after the base has run, but the content hash passed to the base
            // already includes it.
            Scale2 = scale2_5;
        }

        /// <summary>
        /// The original constructor, checking if it exists in the database first, and returning it if so
        /// </summary>
        public static IfcCartesianTransformationOperator2DnonUniform Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5)
        {
            // This hash includes Scale2, so two operators that differ only in Scale2 are never
            // merged.
            var hash = IfcCartesianTransformationOperator2DnonUniform.ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5);
            // The probe has no database and a null id, so building it does not register anything.
            var existing = db.ExistingIfcId(new IfcCartesianTransformationOperator2DnonUniform(null, IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, hash));
            if (existing != null)
            {
                // Taking the smallest matching id makes the returned instance the same on each
                // call when duplicates exist.
                var oldest = new IfcId(existing.Select(x => x.Id).Min());
                return (IfcCartesianTransformationOperator2DnonUniform)db.GetObject(oldest);
            }
            // One past the highest id ever in use, so the new id does not clash with an existing
            // one.
            var obj = new IfcCartesianTransformationOperator2DnonUniform(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, hash);
            // Registration happens here because the private helper constructor skips it.
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Convert from list of IFC strings to object - used from parsing
        /// </summary>
        public static (bool, IfcBase) TryCartesianTransformationOperator2DnonUniformFromIfcString(IfcDatabase database, IfcId id, QGuid idG, List<string> data)
        {
            bool ok = true;
            string s;
            // A missing trailing field is read as "$", so a short list does not throw.
            s = data.Count > 0 ? data[0] : "$"; //Axis1
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis1)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2DnonUniform + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; //Axis2
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entAxis2)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2DnonUniform + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entAxis2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; //LocalOrigin
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entLocalOrigin)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2DnonUniform + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); entLocalOrigin = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; //Scale
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entScale)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2DnonUniform + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); entScale = new Entry<double>(DataEntry.Null, 0); }
            // Scale2 is the fifth field; if it fails to parse it becomes a null entry with value 0
            // and the result is marked not ok.
            s = data.Count > 4 ? data[4] : "$"; //Scale2
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entScale2)) { ok = false; Messages.Handle(Obtevia.Messages.Type.Error, IfcClassId.IfcCartesianTransformationOperator2DnonUniform + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); entScale2 = new Entry<double>(DataEntry.Null, 0); }
            // The public constructor registers the parsed object under the id from the file, even
            // when an identical entry already exists.
            return (ok, new IfcCartesianTransformationOperator2DnonUniform(database, id, entAxis1, entAxis2, entLocalOrigin, entScale, entScale2));
        }

        /// <inheritdoc/>
        public override string ToString() =>
            ImportIO.ToIfcString(this.IfcId) + "= IFCCARTESIANTRANSFORMATIONOPERATOR2DNONUNIFORM(" +
            ImportIO.ToIfcString(Axis1) + "," +
            ImportIO.ToIfcString(Axis2) + "," +
            ImportIO.ToIfcString(LocalOrigin) + "," +
            ImportIO.ToIfcString(Scale) + "," +
            ImportIO.ToIfcString(Scale2) + ");";

        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Scale2 is a number, not a reference, so the only referenced ids are those inherited
            // from the base.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }


        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The new id comes from the map so that objects which reference this one point at its
            // copy.
            var newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var axis1_1 = ImportExtensions.IfcIdCopy(Axis1, map);
            var axis2_2 = ImportExtensions.IfcIdCopy(Axis2, map);
            var localOrigin_3 = ImportExtensions.IfcIdCopy(LocalOrigin, map);
            var scale_4 = Scale;
            // Both scales are values and are copied as they are.
            var scale2_5 = Scale2;
            // The object is created only for its effect of registering in the target database.
            new IfcCartesianTransformationOperator2DnonUniform(other, newId, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5);
        }

        /// <inheritdoc />
        public override bool SameData(IIfcBase item) => SameContent(item); //as immutable, same is the same

        /// <inheritdoc />
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            // The class is sealed, so this cast alone fixes the exact type and no class id check
            // is needed.
            if (!(item is IfcCartesianTransformationOperator2DnonUniform other)) return false;
            return Axis1 == other.Axis1 && Axis2 == other.Axis2 && LocalOrigin == other.LocalOrigin && Scale == other.Scale
                && Scale2 == other.Scale2;
        }

        /// <summary>
        /// ComputeContentHash
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5)
        {
            // The field order here must stay fixed; changing it changes every hash already used to
            // find entries.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, axis1_1);
            ImportIO.Add(crc, axis2_2);
            ImportIO.Add(crc, localOrigin_3);
            ImportIO.Add(crc, scale_4);
            ImportIO.Add(crc, scale2_5);
            return crc.Inverse;
        }

        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Axis1, addOns);
            crc.AddDeepHash(Database, Axis2, addOns);
            crc.AddDeepHash(Database, LocalOrigin, addOns);
            // Numeric attributes are added directly, while references are hashed by their content.
            ImportIO.Add(crc, Scale);
            ImportIO.Add(crc, Scale2);

            // A null add-on map, or no entry for this id, gives a null add-on list.
            var thisAddOns = addOns is null ? null : (addOns.TryGetValue(this.IfcId, out var _t) ? _t : null);
            // Add-ons are hashed as a set, so their order does not matter.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

            return crc.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            // The class is sealed, so any item that passes this cast is of exactly this class.
            if (!(item is IfcCartesianTransformationOperator2DnonUniform i)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Axis1, thisAddOns, i.Database, i.Axis1, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Axis2, thisAddOns, i.Database, i.Axis2, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LocalOrigin, thisAddOns, i.Database, i.LocalOrigin, itemAddOns)) return false;
            if (Scale != i.Scale) return false;
            // Scales are compared with exact equality, without any tolerance.
            if (Scale2 != i.Scale2) return false;

            // Each object's add-ons are looked up by its own id in the map that belongs to its own
            // side.
            var thisAddOnsForThis = thisAddOns is null ? null : (thisAddOns.TryGetValue(this.IfcId, out var _t) ? _t : null);
            var thisAddOnsForOther = itemAddOns is null ? null : (itemAddOns.TryGetValue(i.IfcId, out var _o) ? _o : null);
            // The attributes already match, so this set comparison of add-ons decides the result.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsForThis, thisAddOns, i.Database, thisAddOnsForOther, itemAddOns, true);
        }
    }
}
