/*
 * Models a boundary curve entity stored in an IfcDatabase. It holds a list of segment ids and a
 * LOGICAL self-intersection flag, and passes both to the IfcCompositeCurveOnSurface base. Spawn
 * adds an instance only after looking for an equal stored entity by content hash, and reuses the
 * lowest matching id when one exists. The public constructor, used by import and AddCopyTo,
 * registers the object directly. Both paths compute the hash with ComputeContentHash over the same
 * two values in the same order, so lookups and stored hashes agree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcBoundaryCurve : IfcCompositeCurveOnSurface
    {
            
        public override IfcClassId ClassId() => IfcClassId.IfcBoundaryCurve;

        //--> search/create constructors
                public IfcBoundaryCurve(
            IfcDatabase database
            , IfcId id
            , Entry<ReadOnlyCollection<IfcId>> segments_1
            , Entry<LOGICAL> selfIntersect_2) : 
                this(
                database,  
                id,
                segments_1 ,
                        selfIntersect_2 ,
                    ComputeContentHash(
                    segments_1 ,
                        selfIntersect_2 ))
        {
            // The public constructor registers itself here, after the protected constructor has
            // stored the fields and hash. So every object built this way, including those made by
            // import and AddCopyTo, enters the database it was given.
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object. Spawn needs this to build a probe with a null database and
        /// IfcId.Null, and to build its final object before adding it explicitly.
        /// </summary>
        protected IfcBoundaryCurve(
            IfcDatabase database
            , IfcId id
            , Entry<ReadOnlyCollection<IfcId>> segments_1
            , Entry<LOGICAL> selfIntersect_2
            , uint contentHash) : base(
            database 
            , id 
            ,
                    segments_1 ,
                        selfIntersect_2 
                        , contentHash)
        {
        }
        public static IfcBoundaryCurve Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
        {
            uint contentHash = ComputeContentHash(
                segments_1 ,
                        selfIntersect_2 );
            // The probe carries the same content hash that any stored equal entity has, so the
            // database can match on it. A non-null result means at least one match.
            var existingIds = db.ExistingIfcId(new IfcBoundaryCurve(
                null,
                IfcId.Null,
                segments_1 ,
                        selfIntersect_2 ,
                        contentHash));
            // With several matches the smallest id wins: matches 7 and 3 return the object with id
            // 3.
            if(existingIds!=null) 
                return (IfcBoundaryCurve)db.GetObject(new IfcId(existingIds.Select(x=>x.Id).Min()));
            // create new rooted entity
            var ret = new IfcBoundaryCurve(
                db,
                new IfcId(db.MaxIfcId() + 1), 
                segments_1 ,
                        selfIntersect_2 ,
                contentHash);
            // Reached only when nothing matched. ret got the id one above the database's current
            // maximum (41 gives 42), and is registered here because the protected constructor does
            // not register.
            ret.AddToDatabase();
            return ret;
        }
        #region Import
        public static (bool,IfcBase) TryBoundaryCurveFromIfcString(
            IfcDatabase database, 
            IfcId id,
            QGuid c, 
            List<string> data)
        {
            var ok = true;
                    string s;
                    Entry<ReadOnlyCollection<IfcId>> segments_1;
                // A missing trailing attribute is read as "$", so a short data list parses as if
                // that value were written as null.
                s = data.Count > 0  ? data[0] : "$";
                if(!ImportIO.TryFromIfcString(s, out segments_1))
                {
                    // On a parse failure the attribute falls back to a Null entry and ok turns
                    // false. The object is still built and, through the public constructor, added
                    // to the database, so the caller must check the flag.
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
                    segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                    //1: IfcBoolean,
                    Entry<LOGICAL> selfIntersect_2;
                s = data.Count > 1  ? data[1] : "$";
                if(!ImportIO.TryFromIfcString(s, out selfIntersect_2))
                {
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from "+s);
                    selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
                }

            return (ok,
                new IfcBoundaryCurve(
                    database,
                    id,
                            segments_1 ,
                                selfIntersect_2 
                        ));
        }

        #endregion
        public override string ToString()
        {
            // Attributes are written in the same order that import reads them: segments at index
            // 0, then the self-intersection flag.
            return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYCURVE("
                            + ImportIO.ToIfcString(Segments) + ","
                            + ImportIO.ToIfcString(SelfIntersect) + ");";
        }

        #region Traversal
        /// <summary>
        /// Yields exactly the base's ids; this class adds no referenced ids of its own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // add range and iterate if necessary in the individual field extractions
                foreach(var v in base.ReferencedIfcIds())
                    yield return v;

        }
        #endregion
        #region copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
                // Segment ids are translated through map into ids for the target database.
                // SelfIntersect is a plain value and is passed unchanged, and the new object
                // registers itself in other.
                Entry<ReadOnlyCollection<IfcId>> segments_1 = Segments.IfcIdCopy(map);
            new IfcBoundaryCurve(other,  id ,segments_1 ,
                        SelfIntersect 
                );
        }
        #endregion
        #region same

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // The ClassId check excludes a subclass that passes the type test but reports another
            // class id. Segments are compared by content with ContentEquals.
            return item is IfcBoundaryCurve i 
                //  Base
                //common base comparison
                && IfcClassId.IfcBoundaryCurve == i.ClassId()
                && this.Segments.ContentEquals( i.Segments)
                && this.SelfIntersect == i.SelfIntersect;
        }


        #endregion
        #region Custom
        static uint ComputeContentHash(
                Entry<ReadOnlyCollection<IfcId>> segments_1,
                        Entry<LOGICAL> selfIntersect_2)
        {
            // The order of the Add calls determines the hash, so reordering them would stop it
            // from matching hashes already stored for existing entities.
            var crc = new Crc32();
            crc.Add(segments_1);
            crc.Add(selfIntersect_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();// all addons
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Segments go through AddDeepHash with Database and addOns, while SelfIntersect, a
            // plain value, is added directly.
            crc.AddDeepHash(Database, Segments, addOns);            
            crc.Add(SelfIntersect);            
		    // go through addOns related to this
		    List<IfcId> deepIds;
		    // Add-ons listed under this entity's id join the hash as one set. When there is no map
		    // or no entry, null is passed.
		    if ((addOns==null) || !addOns.TryGetValue(this.IfcId, out deepIds))
                deepIds = null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
			var s = item as IfcBoundaryCurve;
			if (s == null)
				return false;
			// Beyond the type test the class ids must match, so an instance of a subclass with
			// another class id never counts as equal.
			if (IfcClassId.IfcBoundaryCurve != s.ClassId()) // early finish for those not the same type
                return false;
                    if (!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, s.Database, s.Segments, itemAddOns))
                    return false;
                if (SelfIntersect != s.SelfIntersect)
                    return false;
				// must be same addOns related to the same object 
				List<IfcId> thisDeep;
				List<IfcId> otherDeep;
				// Each side's add-on list is looked up by that object's own id. A missing list is
				// passed as null to the final set comparison.
				if ((thisAddOns == null) || !thisAddOns.TryGetValue(this.IfcId, out thisDeep))
					thisDeep = null;
				if ((itemAddOns == null) || !itemAddOns.TryGetValue(s.IfcId, out otherDeep))
					otherDeep = null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDeep, thisAddOns, s.Database, otherDeep, itemAddOns, true);
        }

        #endregion
    }

}
