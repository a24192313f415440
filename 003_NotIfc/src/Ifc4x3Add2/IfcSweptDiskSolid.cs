/*
 * Models a solid formed by sweeping a disk of a given radius, optionally hollow, along a directrix
 * curve between optional start and end parameters, stored as an entity in an IfcDatabase. The five
 * attributes are fixed in the constructor, and the CRC content hash built from them lets Spawn
 * reuse existing entities. The text reader, the writer and AddCopyTo all handle the attributes in
 * the same positional order. Only the directrix is an entity reference, so it alone is mapped on
 * copy and followed in deep comparison, while the four numbers are compared and hashed directly.
 * Exact class-id checks keep an instance of a subclass from ever matching a plain instance.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Not sealed: IfcSweptDiskSolidPolygonal derives from it and chains to the protected
    /// constructor.
    /// </summary>
    public class IfcSweptDiskSolid : IfcSolidModel
    {
        /// <summary>
        /// The curve defining the path along which the disk is being swept.
        /// </summary>
        public readonly Entry<IfcId> Directrix;
        /// <summary>
        /// The radius of the disk being swept along the directrix.
        /// </summary>
        public readonly Entry<Double> Radius;
        /// <summary>
        /// The inner radius of the hollow region of the created solid. If omitted the swept solid is created without a hollow.
        /// </summary>
        public readonly Entry<Double> InnerRadius;
        /// <summary>
        /// The start parameter on the directrix curve along which the solid shall be swept. If omitted the start of the curve is used.
        /// </summary>
        public readonly Entry<Double> StartParam;
        /// <summary>
        /// The end parameter on the directrix curve along which the solid shall be swept. If omitted the end of the curve is used.
        /// </summary>
        public readonly Entry<Double> EndParam;

        /// <summary>
        /// SameContent and DeepEquals compare this class id with the other item's virtual ClassId
        /// to require exactly this type.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcSweptDiskSolid; }

        /// <summary>
        /// All five entries are hashed before chaining because the base constructor takes the hash.
        /// AddToDatabase runs after the fields are set, so the database sees a complete object.
        /// </summary>
        public IfcSweptDiskSolid(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5) : this(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Protected so the derived class can pass in its own six-attribute hash. It never
        /// registers the object, which lets Spawn build an unregistered probe.
        /// </summary>
        protected IfcSweptDiskSolid(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5, UInt32 contentHash) : base(database, id, contentHash)
        {
            this.Directrix = directrix_1;
            this.Radius = radius_2;
            this.InnerRadius = innerRadius_3;
            this.StartParam = startParam_4;
            this.EndParam = endParam_5;
        }
        #region Optimization

        /// <summary>
        /// Creates an entity of this type and adds it to the database or returns an existing one with the same content from the database.
        /// </summary>
        public static IfcSweptDiskSolid Spawn(IfcDatabase db, Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5)
        {
            var contentHash = ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5);
            // The probe has a null database and IfcId.Null and is never added. It carries the
            // precomputed hash so ExistingIfcId can search by content.
            var result = db.ExistingIfcId(new IfcSweptDiskSolid(null, IfcId.Null, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, contentHash));
            // Among several matches the lowest id is returned, for example #7 out of #7 and #31,
            // which keeps the choice stable.
            if (result != null)
                return (IfcSweptDiskSolid)db.GetObject(new IfcId(result.Select(x => x.Id).Min()));
            else
            {
                // A new entity is numbered one past the current maximum, for example 101 when the
                // maximum is 100. It is added explicitly because this constructor does not
                // register itself.
                var newInstance = new IfcSweptDiskSolid(db, new IfcId(db.MaxIfcId() + 1), directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, contentHash);
                newInstance.AddToDatabase();
                return newInstance;
            }
        }
        #endregion
        #region Text Reader
        public static (bool, IfcBase) TrySweptDiskSolidFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s;
            // Attributes are read by position 0 to 4. Any position beyond the end of a short list
            // is read as "$", the STEP marker for an omitted value.
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> directrix_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // On failure the error is reported and the attribute falls back to a null entry
                // with IfcId.Null. Parsing goes on, so every bad attribute is reported in one
                // pass.
                directrix_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> radius_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                // For each numeric attribute the fallback is a null entry holding 0.0; the Data
                // flag, not the number, marks it as absent.
                radius_2 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> innerRadius_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                innerRadius_3 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> startParam_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                startParam_4 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> endParam_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                endParam_5 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            // The entity is built and added even when success is false. The caller must check the
            // flag to learn that some attributes fell back to null.
            return (success, new IfcSweptDiskSolid(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5));
        }
        #endregion
        #region Text Writer
        public override string ToString()
        {
            // Writes the five attributes comma-separated in the same order the reader takes them
            // from data, so a written line reads back into the same fields.
            return IfcId.ToIfcString() + "= IFCSWEPTDISKSOLID(" + Directrix.ToIfcString() + "," + Radius.ToIfcString() + "," + InnerRadius.ToIfcString() + "," + StartParam.ToIfcString() + "," + EndParam.ToIfcString() + ");";
        }
        #endregion

        #region Attributes
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Radius and the parameters are plain numbers, so the directrix is the only reference
            // to yield, and only when present and not null.
            if (Directrix.Data == DataEntry.Value && !Directrix.Value.IsNull)
                yield return Directrix.Value;
        }
        #endregion
        #region Reverse
        #endregion
        #region AddCopyTo
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only ids go through map. The four Entry<Double> values are reused unchanged, and the
            // new object registers itself in other.
            var newId = IfcId.IfcIdCopy(map);
            var newDirectrix_1 = Directrix.IfcIdCopy(map);
            var newRadius_2 = Radius;
            var newInnerRadius_3 = InnerRadius;
            var newStartParam_4 = StartParam;
            var newEndParam_5 = EndParam;
            new IfcSweptDiskSolid(other, newId, newDirectrix_1, newRadius_2, newInnerRadius_3, newStartParam_4, newEndParam_5);
        }
        #endregion
        #region Comparison
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test makes a plain instance unequal to a polygonal one with the same
            // five values: the is-test alone would accept the subclass, but its ClassId differs.
            if (item is IfcSweptDiskSolid instance)
                return
                    IfcClassId.IfcSweptDiskSolid == instance.ClassId() &&
                    Directrix == instance.Directrix &&
                    Radius == instance.Radius &&
                    InnerRadius == instance.InnerRadius &&
                    StartParam == instance.StartParam &&
                    EndParam == instance.EndParam;
            return false;
        }
        /// <summary>
        /// A fresh CRC over the five entries in attribute order, the same order in which DeepHash
        /// adds the numeric entries.
        /// </summary>
        static UInt32 ComputeContentHash(Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, directrix_1);
            ImportIO.Add(crc, radius_2);
            ImportIO.Add(crc, innerRadius_3);
            ImportIO.Add(crc, startParam_4);
            ImportIO.Add(crc, endParam_5);
            return crc.Inverse;
        }
        #endregion
        #region Deep Comparison
        /// <summary>
        /// This entity is attached to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, Boolean callAsAddOn)
        {
            var crc = new Crc32();
            // The directrix is hashed through ImportDeepComparison with the database and the
            // add-on map. The four numbers are then added directly, as in ComputeContentHash.
            ImportDeepComparison.AddDeepHash(crc, Database, Directrix, addOns);
            ImportIO.Add(crc, Radius);
            ImportIO.Add(crc, InnerRadius);
            ImportIO.Add(crc, StartParam);
            ImportIO.Add(crc, EndParam);
            List<IfcId>? itemAddOns;
            // Add-ons stored under this entity's own id are used, or null when the map is null or
            // has no entry. Their set hash is folded in, so different add-ons give different
            // hashes.
            itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var out_2) ? out_2 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            return crc.Inverse;
        }
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcSweptDiskSolid))
                return false;
            var instance = (IfcSweptDiskSolid)item;
            // Applies the same exact-type rule as SameContent: a polygonal item passes the cast
            // but is rejected here.
            if (!IfcClassId.IfcSweptDiskSolid.Equals(instance.ClassId()))
                return false;
            // The directrix is compared deeply across the two databases, each with its own add-on
            // map. The method returns false at the first differing attribute.
            if (!ImportDeepComparison.DeepEquals(Database, Directrix, thisAddOns, instance.Database, instance.Directrix, itemAddOns))
                return false;
            // The numeric entries are compared with Entry's == operator, as in SameContent.
            if (Radius != instance.Radius)
                return false;
            if (InnerRadius != instance.InnerRadius)
                return false;
            if (StartParam != instance.StartParam)
                return false;
            if (EndParam != instance.EndParam)
                return false;
            List<IfcId>? thisItemAddOns;
            // Each side looks up its add-ons under its own id in its own map, because the two
            // entities may sit in different databases under different ids.
            thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var out_3) ? out_3 : null;
            List<IfcId>? otherItemAddOns;
            otherItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var out_4) ? out_4 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, instance.Database, otherItemAddOns, itemAddOns, true);
        }
        #endregion
    }
}
