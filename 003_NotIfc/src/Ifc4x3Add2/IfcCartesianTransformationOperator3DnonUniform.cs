/*
 * Represents a 3D Cartesian transformation operator that carries two more scale factors, Scale2
 * and Scale3, on top of the base type's attributes, and keeps it in an IfcDatabase. Spawn
 * deduplicates by computing a CRC content hash and asking the database for entities with matching
 * content. The parser builds an instance from positional STEP strings. ToString writes the same
 * positional layout back out. The remaining members support copying between databases, shallow
 * equality, and deep hashing or comparison that follows references into the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
#nullable enable
    public sealed class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
    {
        /// <summary>
        /// Plain doubles rather than references, so they add nothing to ReferencedIfcIds and are
        /// hashed and compared by value.
        /// </summary>
        public readonly Entry<double> Scale2;
        public readonly Entry<double> Scale3;
        public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator3DnonUniform;
        /// <summary>
        /// Used by the parser and AddCopyTo; it registers the new entity in its database as soon as
        /// the fields are set.
        /// </summary>
        public IfcCartesianTransformationOperator3DnonUniform(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> axis1_1,
            Entry<IfcId> axis2_2,
            Entry<IfcId> localOrigin_3,
            Entry<double> scale_4,
            Entry<IfcId> axis3_5,
            Entry<double> scale2_6,
            Entry<double> scale3_7)
            : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the entity, so Spawn can build a throwaway probe with a null database
        /// and IfcId.Null without touching any database.
        /// </summary>
        private IfcCartesianTransformationOperator3DnonUniform(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> axis1_1,
            Entry<IfcId> axis2_2,
            Entry<IfcId> localOrigin_3,
            Entry<double> scale_4,
            Entry<IfcId> axis3_5,
            Entry<double> scale2_6,
            Entry<double> scale3_7,
            UInt32 contentHash)
            : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, contentHash)
        {
            this.Scale2 = scale2_6;
            this.Scale3 = scale3_7;
        }

        public static IfcCartesianTransformationOperator3DnonUniform Spawn(
            IfcDatabase db,
            Entry<IfcId> axis1_1,
            Entry<IfcId> axis2_2,
            Entry<IfcId> localOrigin_3,
            Entry<double> scale_4,
            Entry<IfcId> axis3_5,
            Entry<double> scale2_6,
            Entry<double> scale3_7)
        {
            // The hash is computed once and reused for both the probe and any new entity, so the
            // two always agree.
            UInt32 newContentHash = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7);
            // The probe only carries content and hash for the lookup; it is never added to a
            // database.
            IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcCartesianTransformationOperator3DnonUniform(null!, IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, newContentHash));
            if (existing != null)
            {
                // When several stored entities match, the lowest id wins: matches {12, 7} return
                // entity #7.
                return (IfcCartesianTransformationOperator3DnonUniform)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            else
            {
                // New ids are one above the current maximum, so a database whose highest id is 40
                // gives this entity #41.
                IfcCartesianTransformationOperator3DnonUniform entity = new IfcCartesianTransformationOperator3DnonUniform(db, new IfcId(db.MaxIfcId() + 1),
                axis1_1,
                axis2_2,
                localOrigin_3,
                scale_4,
                axis3_5,
                scale2_6,
                scale3_7, newContentHash);
                // Required because the private constructor does not register the entity.
                entity.AddToDatabase();
                return entity;
            }
        }
        /// <summary>
        /// Reads the seven attributes by position in the same order as ToString. Each failed
        /// attribute is logged, replaced by a Null entry and clears the returned flag, so one bad
        /// value does not stop the rest from parsing.
        /// </summary>
        public static (bool, IfcBase) TryCartesianTransformationOperator3DnonUniformFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
#nullable enable
            bool result = true;
            string dataString;
            // A record with fewer than seven values treats each missing position as "$", the STEP
            // unset marker, instead of indexing past the list.
            dataString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> axis1_1))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                // Keeps a defined value so the entity can still be constructed; result is already
                // false.
                axis1_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> axis2_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                axis2_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> localOrigin_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                localOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> scale_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
                scale_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            dataString = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> axis3_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                axis3_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> scale2_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
                scale2_6 = new Entry<double>(DataEntry.Null, 0.0);
            }
            dataString = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> scale3_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
                scale3_7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // The entity is built and registered even when result is false, so callers get a
            // partial entity together with the failure flag.
            return (result, new IfcCartesianTransformationOperator3DnonUniform(
                database,
                id,
                axis1_1,
                axis2_2,
                localOrigin_3,
                scale_4,
                axis3_5,
                scale2_6,
                scale3_7));
        }
        /// <summary>
        /// Writes the attributes in the parser's positional order, so a written line read back by
        /// the parser puts each value in the same slot.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCCARTESIANTRANSFORMATIONOPERATOR3DNONUNIFORM(" +
                Axis1.ToIfcString() + "," +
                Axis2.ToIfcString() + "," +
                LocalOrigin.ToIfcString() + "," +
                Scale.ToIfcString() + "," +
                Axis3.ToIfcString() + "," +
                Scale2.ToIfcString() + "," +
                Scale3.ToIfcString() +
                ");";

        /// <summary>
        /// Scale2 and Scale3 are doubles, so the base's references (axes and origin) are the
        /// complete set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Remaps this entity's own id and every reference through map; the scale values are copied
        /// unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idC = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> axis1_1C = Axis1.IfcIdCopy(map);
            Entry<IfcId> axis2_2C = Axis2.IfcIdCopy(map);
            Entry<IfcId> localOrigin_3C = LocalOrigin.IfcIdCopy(map);
            Entry<IfcId> axis3_5C = Axis3.IfcIdCopy(map);
            // The object is not kept here; the public constructor adds it to the other database.
            new IfcCartesianTransformationOperator3DnonUniform(other, idC,
            axis1_1C,
            axis2_2C,
            localOrigin_3C,
            Scale,
            axis3_5C,
            Scale2,
            Scale3);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary>
        /// Compares attributes only, not IfcId, so two entities with different ids but identical
        /// content match. This is the same notion of sameness that Spawn relies on.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCartesianTransformationOperator3DnonUniform o)
            {
                return
                Axis1 == o.Axis1 &&
                Axis2 == o.Axis2 &&
                LocalOrigin == o.LocalOrigin &&
                Scale == o.Scale &&
                Axis3 == o.Axis3 &&
                Scale2 == o.Scale2 &&
                Scale3 == o.Scale3;
            }
            return false;
        }

        /// <summary>
        /// Hashes every attribute in declaration order; reordering or skipping one changes the hash
        /// of identical content and breaks the deduplication lookup.
        /// </summary>
        private static UInt32 ComputeContentHash(
            Entry<IfcId> axis1_1,
            Entry<IfcId> axis2_2,
            Entry<IfcId> localOrigin_3,
            Entry<double> scale_4,
            Entry<IfcId> axis3_5,
            Entry<double> scale2_6,
            Entry<double> scale3_7)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(axis1_1);
            crc.Add(axis2_2);
            crc.Add(localOrigin_3);
            crc.Add(scale_4);
            crc.Add(axis3_5);
            crc.Add(scale2_6);
            crc.Add(scale3_7);
            return crc.Inverse;
        }
        /// <summary>
        /// This entity type attaches itself to no other entity, so it returns no add-on targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, references are hashed through what they point to in the
        /// database, so equal structures under different ids hash alike. Scales are hashed
        /// directly, and any add-ons recorded for this entity are folded in last.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, Boolean callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(this.Database, Axis1, addOns);
            crc.AddDeepHash(this.Database, Axis2, addOns);
            crc.AddDeepHash(this.Database, LocalOrigin, addOns);
            crc.Add(Scale);
            crc.AddDeepHash(this.Database, Axis3, addOns);
            crc.Add(Scale2);
            crc.Add(Scale3);
            // An entity with no entry in addOns, or a null addOns, hashes its add-on set as null.
            List<IfcId>? thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? newThisAddOns) ? newThisAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the same attributes in the same order as DeepHash and returns on the first
        /// mismatch; changes to one must be mirrored in the other so deep-equal entities keep equal
        /// hashes.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, Boolean callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCartesianTransformationOperator3DnonUniform v)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Axis1, thisAddOns, v.Database, v.Axis1, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Axis2, thisAddOns, v.Database, v.Axis2, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, LocalOrigin, thisAddOns, v.Database, v.LocalOrigin, itemAddOns)) return false;
            if (!(Scale == v.Scale)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Axis3, thisAddOns, v.Database, v.Axis3, itemAddOns)) return false;
            if (!(Scale2 == v.Scale2)) return false;
            if (!(Scale3 == v.Scale3)) return false;
            List<IfcId>? thisAddOns_2 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? newThisAddOns) ? newThisAddOns : null;
            List<IfcId>? itemAddOns_2 = itemAddOns != null && itemAddOns.TryGetValue(v.IfcId, out List<IfcId>? newItemAddOns) ? newItemAddOns : null;
            // Add-on sets are looked up per side by each entity's own id and compared last.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_2, thisAddOns, v.Database, itemAddOns_2, itemAddOns, true);
        }
    }
#nullable restore
}
