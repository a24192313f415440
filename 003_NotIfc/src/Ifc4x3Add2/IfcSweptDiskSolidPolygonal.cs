/*
 * Extends the swept disk solid with an optional fillet radius. This sixth attribute is carried
 * through the content hash, Spawn, the positional reader and writer, copying, and both shallow and
 * deep comparison. Each of these is redefined here, not delegated to the base, so each lists all
 * six attributes itself. Only ReferencedIfcIds defers to the base, because the added attribute is
 * a number and not a reference. Being sealed, the class needs only type tests where the base also
 * checks the class id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the is-tests in SameContent and DeepEquals already establish the exact type.
    /// </summary>
    public sealed class IfcSweptDiskSolidPolygonal : IfcSweptDiskSolid
    {
        /// <summary>
        /// If present it defines the radius of fillets which are inserted between the generated arc segments. If not present all intersection points shall be mitered.
        /// </summary>
        public readonly Entry<Double> FilletRadius;

        /// <summary>
        /// Returning a distinct class id is what makes the base SameContent and DeepEquals reject
        /// comparisons with instances of this class.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcSweptDiskSolidPolygonal; }

        /// <summary>
        /// All six entries are hashed before chaining. The chain reaches the base's protected
        /// constructor, which does not register, so the object is added exactly once, after
        /// FilletRadius is set.
        /// </summary>
        public IfcSweptDiskSolidPolygonal(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5, Entry<Double> filletRadius_6) : this(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6, ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private and non-registering; Spawn uses it both for its probe and for new instances. It
        /// hands its six-attribute hash to the base unchanged.
        /// </summary>
        IfcSweptDiskSolidPolygonal(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5, Entry<Double> filletRadius_6, UInt32 contentHash) : base(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, contentHash)
        {
            this.FilletRadius = filletRadius_6;
        }
        #region Optimization

        /// <summary>
        /// Creates an entity of this type and adds it to the database or returns an existing one with the same content from the database.
        /// </summary>
        public static IfcSweptDiskSolidPolygonal Spawn(IfcDatabase db, Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5, Entry<Double> filletRadius_6)
        {
            var contentHash = ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6);
            // The probe has a null database and IfcId.Null and is never added. Its hash covers all
            // six attributes, so ExistingIfcId searches by the full content.
            var result = db.ExistingIfcId(new IfcSweptDiskSolidPolygonal(null, IfcId.Null, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6, contentHash));
            // With several matches the lowest id is chosen, for example #3 out of #3 and #9, so
            // repeated calls agree.
            if (result != null)
                return (IfcSweptDiskSolidPolygonal)db.GetObject(new IfcId(result.Select(x => x.Id).Min()));
            else
            {
                // A new entity takes the maximum id plus one, for example 42 when the maximum is
                // 41. It is added explicitly because the private constructor does not register.
                var newInstance = new IfcSweptDiskSolidPolygonal(db, new IfcId(db.MaxIfcId() + 1), directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6, contentHash);
                newInstance.AddToDatabase();
                return newInstance;
            }
        }
        #endregion
        #region Text Reader
        public static (bool, IfcBase) TrySweptDiskSolidPolygonalFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s;
            // Positions 0 to 4 follow the base reader's order. The fillet radius is position 5,
            // and any missing position is read as the STEP omitted-value marker "$".
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> directrix_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolidPolygonal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // On failure the error is reported, the directrix becomes a null entry with
                // IfcId.Null, and parsing continues with the next attribute.
                directrix_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> radius_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolidPolygonal " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                radius_2 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> innerRadius_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolidPolygonal " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                innerRadius_3 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> startParam_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolidPolygonal " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                startParam_4 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> endParam_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolidPolygonal " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                endParam_5 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> filletRadius_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSweptDiskSolidPolygonal " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                // An unparsable fillet radius becomes a null entry holding 0.0, like the other
                // numeric fallbacks.
                filletRadius_6 = new Entry<Double>(DataEntry.Null, 0.0);
            }
            // The entity is always built and added; a false flag tells the caller that at least
            // one attribute fell back to null.
            return (success, new IfcSweptDiskSolidPolygonal(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6));
        }
        #endregion
        #region Text Writer
        public override string ToString()
        {
            // Writes the five base attributes in base order and then the fillet radius, matching
            // the reader's positions 0 to 5.
            return IfcId.ToIfcString() + "= IFCSWEPTDISKSOLIDPOLYGONAL(" + Directrix.ToIfcString() + "," + Radius.ToIfcString() + "," + InnerRadius.ToIfcString() + "," + StartParam.ToIfcString() + "," + EndParam.ToIfcString() + "," + FilletRadius.ToIfcString() + ");";
        }
        #endregion

        #region Attributes
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // FilletRadius refers to no entity, so the directrix from the base is the only
            // reference.
            return base.ReferencedIfcIds();
        }
        #endregion
        #region Reverse
        #endregion
        #region AddCopyTo
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's id and the directrix are translated through map. The five numeric
            // entries are reused unchanged, and the new object registers itself in other.
            var newId = IfcId.IfcIdCopy(map);
            var newDirectrix_1 = Directrix.IfcIdCopy(map);
            var newRadius_2 = Radius;
            var newInnerRadius_3 = InnerRadius;
            var newStartParam_4 = StartParam;
            var newEndParam_5 = EndParam;
            var newFilletRadius_6 = FilletRadius;
            new IfcSweptDiskSolidPolygonal(other, newId, newDirectrix_1, newRadius_2, newInnerRadius_3, newStartParam_4, newEndParam_5, newFilletRadius_6);
        }
        #endregion
        #region Comparison
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // The is-test fails for a plain IfcSweptDiskSolid, so a base instance never matches
            // even when its five values are equal. All six entries are compared with ==.
            if (item is IfcSweptDiskSolidPolygonal instance)
                return
                    Directrix == instance.Directrix &&
                    Radius == instance.Radius &&
                    InnerRadius == instance.InnerRadius &&
                    StartParam == instance.StartParam &&
                    EndParam == instance.EndParam &&
                    FilletRadius == instance.FilletRadius;
            return false;
        }
        /// <summary>
        /// A fresh CRC over the five base entries in base order, followed by FilletRadius.
        /// </summary>
        static UInt32 ComputeContentHash(Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5, Entry<Double> filletRadius_6)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, directrix_1);
            ImportIO.Add(crc, radius_2);
            ImportIO.Add(crc, innerRadius_3);
            ImportIO.Add(crc, startParam_4);
            ImportIO.Add(crc, endParam_5);
            ImportIO.Add(crc, filletRadius_6);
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
            // The directrix is hashed through the database and the add-on map, and the five
            // numbers are then added directly in the same order as in ComputeContentHash.
            ImportDeepComparison.AddDeepHash(crc, Database, Directrix, addOns);
            ImportIO.Add(crc, Radius);
            ImportIO.Add(crc, InnerRadius);
            ImportIO.Add(crc, StartParam);
            ImportIO.Add(crc, EndParam);
            ImportIO.Add(crc, FilletRadius);
            List<IfcId>? itemAddOns;
            // The add-on list comes from this entity's own id, or is null without a map or an
            // entry. Its set hash is folded into the result.
            itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var out_18) ? out_18 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            return crc.Inverse;
        }
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            // Because the class is sealed, the type test is enough and no class id check is made.
            if (!(item is IfcSweptDiskSolidPolygonal))
                return false;
            var instance = (IfcSweptDiskSolidPolygonal)item;
            // The directrix is compared deeply across both databases with each side's add-on map.
            // The method returns false at the first differing attribute.
            if (!ImportDeepComparison.DeepEquals(Database, Directrix, thisAddOns, instance.Database, instance.Directrix, itemAddOns))
                return false;
            if (Radius != instance.Radius)
                return false;
            if (InnerRadius != instance.InnerRadius)
                return false;
            if (StartParam != instance.StartParam)
                return false;
            if (EndParam != instance.EndParam)
                return false;
            // The fillet radius is the last scalar check, using Entry's == as in SameContent.
            if (FilletRadius != instance.FilletRadius)
                return false;
            List<IfcId>? thisItemAddOns;
            // Each side's add-ons are looked up under its own id in its own map, then compared
            // through DeepEqualsExpressSet.
            thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var out_19) ? out_19 : null;
            List<IfcId>? otherItemAddOns;
            otherItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var out_20) ? out_20 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, instance.Database, otherItemAddOns, itemAddOns, true);
        }
        #endregion
    }
}
