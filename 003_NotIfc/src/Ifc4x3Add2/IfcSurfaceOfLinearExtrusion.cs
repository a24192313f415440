/*
 * Defines the linear extrusion surface: a swept curve and position handled by the base class, plus
 * an extrusion direction reference and a depth number. Spawn reuses an equal entity already in the
 * database and creates one only when none matches. The content hash covers all four attributes, so
 * SameData and SameContent are one test. DeepHash and DeepEquals follow references through the
 * database and its add-ons.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Obtevia;
    using ifc = NotIfc.Ifc4x3Add2;

    public sealed class IfcSurfaceOfLinearExtrusion : IfcSweptSurface
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSurfaceOfLinearExtrusion;
        }

        public readonly Entry<IfcId> ExtrudedDirection;
        public readonly Entry<double> Depth;


        /// <summary>
        /// Hashes all four attributes, then registers the object in its database.
        /// </summary>
        public IfcSurfaceOfLinearExtrusion(IfcDatabase database, IfcId id,
            Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
            : this(database, id,
            sweptCurve_1, position_2, extrudedDirection_3, depth_4, ComputeContentHash(sweptCurve_1, position_2, extrudedDirection_3, depth_4 ))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which lets Spawn build a probe without touching any
        /// database.
        /// </summary>
        private IfcSurfaceOfLinearExtrusion(IfcDatabase database, IfcId id,
            Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, uint contentHash)
            : base(database, id,
            sweptCurve_1, position_2, contentHash)
        {
            this.ExtrudedDirection = extrudedDirection_3;
            this.Depth = depth_4;


        }

        public static IfcSurfaceOfLinearExtrusion Spawn(IfcDatabase db, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
        {
            // Computed once and reused for both the probe and the stored object.
            uint contentHash = ComputeContentHash(sweptCurve_1, position_2, extrudedDirection_3, depth_4 );
            // The probe has no database and a null id; it serves only to ask db for entities with
            // the same content.
            var createdItem = new IfcSurfaceOfLinearExtrusion(null, IfcId.Null, sweptCurve_1, position_2, extrudedDirection_3, depth_4, contentHash );
            IEnumerable<IfcId> e = db.ExistingIfcId(createdItem);
            if (e != null)
            {
                // Several matches are possible and the lowest id wins: with ids 12 and 7, entity 7
                // is returned.
                return (IfcSurfaceOfLinearExtrusion)db.GetObject(new IfcId(e.Select(x => x.Id).Min()));
            }
            else
            {
                // The private constructor does not register, hence the explicit AddToDatabase; the
                // new id is one above the current maximum.
                IfcSurfaceOfLinearExtrusion result = new IfcSurfaceOfLinearExtrusion(db, new IfcId(db.MaxIfcId() + 1), sweptCurve_1, position_2, extrudedDirection_3, depth_4, contentHash );
                result.AddToDatabase();
                return result;
            }
        }

        /// <summary>
        /// Tokens are read from index 0, and a missing token counts as "$". A failed token is
        /// logged, clears success and becomes a null entry, with 0.0 for Depth. The object is still
        /// built and registered.
        /// </summary>
        public static (bool success, IfcBase item) TrySurfaceOfLinearExtrusionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string s;

            bool success = true;


            s = data.Count > 0 ? data[0] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> sweptCurve_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); sweptCurve_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); position_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> extrudedDirection_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); extrudedDirection_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 3 ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<double> depth_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); depth_4 = new Entry<double>( DataEntry.Null, 0.0 ); }
            return (success, new IfcSurfaceOfLinearExtrusion(database, id, sweptCurve_1, position_2, extrudedDirection_3, depth_4));
        }

        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCSURFACEOFLINEAREXTRUSION(" + ImportIO.ToIfcString(this.SweptCurve) + "," + ImportIO.ToIfcString( this.Position ) + "," + ImportIO.ToIfcString( this.ExtrudedDirection ) + "," + ImportIO.ToIfcString( this.Depth ) + ");";
        }

        /// <summary>
        /// Yields the base class references, then ExtrudedDirection only when it holds a value
        /// whose id is not null; Depth is a number and adds none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId i in base.ReferencedIfcIds())
            {
                yield return i;
            }
            if (this.ExtrudedDirection.Data == DataEntry.Value)
            {
                IfcId localRef = this.ExtrudedDirection.Value;
                if (!localRef.IsNull)
                {
                    yield return this.ExtrudedDirection.Value;
                }
            }
        }

        /// <summary>
        /// Depth holds no id and is copied unchanged. The three references are renamed through map
        /// before the new object registers itself in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> sweptCurve_1 = this.SweptCurve.IfcIdCopy(map);
            Entry<IfcId> position_2 = this.Position.IfcIdCopy(map);
            Entry<IfcId> extrudedDirection_3 = this.ExtrudedDirection.IfcIdCopy(map);
            new IfcSurfaceOfLinearExtrusion(other, id, sweptCurve_1, position_2, extrudedDirection_3, this.Depth);
        }

        /// <summary>
        /// No attribute lies outside the content, so data equality and content equality coincide.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if(item != null)
            {
                var v = item as IfcSurfaceOfLinearExtrusion;
                if (v != null)
                {
                    if(this.SweptCurve == v.SweptCurve)
                        if(this.Position == v.Position)
                            if(this.ExtrudedDirection == v.ExtrudedDirection)
                                if(this.Depth == v.Depth)
                                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Covers every attribute, the two inherited ones included, in declaration order;
        /// reordering the Add calls changes every hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
        {
            Crc32 crc = new Crc32();
            crc.Add( sweptCurve_1 );
            crc.Add( position_2 );
            crc.Add( extrudedDirection_3 );
            crc.Add( depth_4 );
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// References go through AddDeepHash, while Depth, a plain number, is added directly.
        /// Add-ons under this IfcId are hashed last, as a null list when the map is null or has no
        /// entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 r = new Crc32();
            r.AddDeepHash(this.Database, this.SweptCurve, addOns );
            r.AddDeepHash(this.Database, this.Position, addOns );
            r.AddDeepHash(this.Database, this.ExtrudedDirection, addOns );
            r.Add(this.Depth);

            List<IfcId> addOnsList;
            addOnsList = (addOns != null && addOns.TryGetValue(this.IfcId, out addOnsList)) ? addOnsList : null;
            r.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsList, addOns, true));
            return r.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash. The three references are compared across both databases and Depth by
        /// direct inequality. Then each side's add-ons are looked up by its own IfcId.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            var all = item as Ifc4x3Add2.IfcSurfaceOfLinearExtrusion;
            if (all == null)
                return false;
            if(!this.Database.DeepEquals( this.SweptCurve, thisAddOns, all.Database, all.SweptCurve, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.Position, thisAddOns, all.Database, all.Position, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.ExtrudedDirection, thisAddOns, all.Database, all.ExtrudedDirection, itemAddOns ))
                return false;
            if(this.Depth != all.Depth )
                return false;

            List<IfcId> addOnsList;
            List<IfcId> otherAddOnsList;
            addOnsList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out addOnsList)) ? addOnsList : null;
            otherAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(all.IfcId, out otherAddOnsList)) ? otherAddOnsList : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnsList, thisAddOns, all.Database, otherAddOnsList, itemAddOns, true))
                return false;

            return true;
        }
    }
}
