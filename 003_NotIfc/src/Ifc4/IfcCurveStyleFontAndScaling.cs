/*
 * Holds two id-valued references and one double as an immutable object in an IfcDatabase, and
 * removes duplicates by content. Objects enter a database by parsing a STEP-style attribute list,
 * through Spawn, or by being copied from another database with AddCopyTo or SpawnDeepCopyTo. Every
 * path computes the same CRC32 content hash. This lets the database find objects with equal fields
 * before it allocates a new id. DeepHash and DeepEquals carry the comparison through the
 * referenced objects and through the add-on lists that the copy methods bring along.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCurveStyleFontAndScaling : IfcPresentationItem, IIfcCurveFontOrScaledCurveFontSelect, IIfcBase
    {
        /// <summary>
        /// Name and CurveFont hold ids of other objects in the same database. ReferencedIfcIds
        /// reports them, and the copy methods remap them.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> CurveFont;
        /// <summary>
        /// A plain value. It is copied unchanged between databases and compared directly, not
        /// through the database.
        /// </summary>
        public readonly Entry<double> CurveFontScaling;


        public override IfcClassId ClassId() { return IfcClassId.IfcCurveStyleFontAndScaling;  }

        /// <summary>
        /// Computes the content hash from the given fields and then registers the object in
        /// database, so building through this constructor always adds the object.
        /// </summary>
        public IfcCurveStyleFontAndScaling(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<double> curveFontScaling_3)
        : this(database, id, name_1, curveFont_2, curveFontScaling_3, ComputeContentHash(name_1, curveFont_2, curveFontScaling_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields and hash without registering. Spawn and SpawnDeepCopyTo use it with a
        /// null database as a lookup probe, and also to build the real object before calling
        /// AddToDatabase themselves.
        /// </summary>
        private IfcCurveStyleFontAndScaling(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<double> curveFontScaling_3, uint contentHash )
        : base(database, id, contentHash)
        {
            Name = name_1;
            CurveFont = curveFont_2;
            CurveFontScaling = curveFontScaling_3;
        }

        /// <summary>
        /// Returns the object with equal content if the database already has one; otherwise it
        /// creates and registers a new one. Use this instead of the public constructor when
        /// duplicates must be avoided.
        /// </summary>
        public static IfcCurveStyleFontAndScaling Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<double> curveFontScaling_3)
        {
            uint cHash = ComputeContentHash(name_1, curveFont_2, curveFontScaling_3);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCurveStyleFontAndScaling(null, IfcId.Null, name_1, curveFont_2, curveFontScaling_3, cHash));

            if (existing != null)
            {
                // When several objects match, the lowest id is reused: for matches 9 and 17,
                // object 9 is returned.
                return (IfcCurveStyleFontAndScaling)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            // New ids follow the current maximum: if MaxIfcId() returns 41, the new object gets
            // 42.
            IfcCurveStyleFontAndScaling retval = new IfcCurveStyleFontAndScaling(db, new IfcId(db.MaxIfcId() + 1), name_1, curveFont_2, curveFontScaling_3, cHash);

            retval.AddToDatabase();

            return retval;
        }

        /// <summary>
        /// Builds an object from the attribute strings of one parsed entity. The returned flag is
        /// false if any attribute failed to parse, but the object is still built and registered,
        /// with Null entries for the failed attributes, so callers must check the flag.
        /// </summary>
        public static (bool, IfcBase) TryCurveStyleFontAndScalingFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;

            bool b = true;

            // Attributes past the end of data are read as "$", the STEP notation for an unset
            // value, so a short list does not throw.
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> Name_1))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontAndScaling " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                Name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (1 < data.Count) ? data[1] : "$";
            // CurveFont goes through the select-aware parser, which also takes the database.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> CurveFont_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontAndScaling " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                CurveFont_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> CurveFontScaling_3))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontAndScaling " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                CurveFontScaling_3 = new Entry<double>(DataEntry.Null, 0.0);
            }


            return (b, new IfcCurveStyleFontAndScaling(database, id, Name_1, CurveFont_2, CurveFontScaling_3));
        }

        
        /// <summary>
        /// Writes the attributes in the same order that TryCurveStyleFontAndScalingFromIfcString
        /// reads them.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCCURVESTYLEFONTANDSCALING("
                + Name.SelectToIfcString(Database) + ","
                + CurveFont.SelectToIfcString(Database) + ","
                + CurveFontScaling.ToIfcString()
                + ");";
        }


        /// <summary>
        /// Yields only references that hold a value with a non-null id, so unset and Null entries
        /// are left out. CurveFontScaling is a number and is never yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
            if (CurveFont.Data == DataEntry.Value && !CurveFont.Value.IsNull)
                yield return CurveFont.Value;
        }

        /// <summary>
        /// Builds the copy in other, translating the object's id and both references through map.
        /// The scaling value is reused as it is, and the public constructor registers the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> Name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> CurveFont_2 = CurveFont.IfcIdCopy(map);
            IfcCurveStyleFontAndScaling retval = new IfcCurveStyleFontAndScaling(other, id, Name_1, CurveFont_2, CurveFontScaling);
        }

        /// <summary>
        /// Copies this object into target at most once per map. Referenced objects are spawned
        /// first so that the hash and the lookup use their target ids. An equal object already in
        /// target is then reused; otherwise a new one gets the next free id, and this object's
        /// add-ons are spawned and hooked onto that id.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> Name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> CurveFont_2 = CurveFont.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint cHash = ComputeContentHash(Name_1, CurveFont_2, CurveFontScaling);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCurveStyleFontAndScaling(null, IfcId.Null, Name_1, CurveFont_2, CurveFontScaling, cHash));

                if (existing != null)
                {
                    // Candidates are tried in ascending id order and the first deep match wins, so
                    // the result does not depend on the order in which ExistingIfcId returns them.
                    // A reused match returns before the add-on step, so this object's add-ons are
                    // not copied onto it.
                    foreach (IfcId existingId in existing.OrderBy(x => x.Id))
                    {
                        IfcCurveStyleFontAndScaling existingObj = (IfcCurveStyleFontAndScaling)target.GetObject(existingId);
                        // The hash only narrows the candidates. DeepEquals compares this source
                        // object, including its add-ons, with the target object across both
                        // databases.
                        if (DeepEquals(thisAddOns, existingObj, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingId);
                            return;
                    }
                }
                }
                IfcCurveStyleFontAndScaling retval = new IfcCurveStyleFontAndScaling(target, new IfcId(target.MaxIfcId() + 1), Name_1, CurveFont_2, CurveFontScaling, cHash);
                retval.AddToDatabase();
                // The map entry is written before the add-ons are spawned, so map already holds
                // this object's new id during those calls.
                map.Add(this.IfcId, retval.IfcId);
            if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds!=null)
            {
                var addOns = from id in addOnIds select Database.GetObject(id);
                // Add-on ids that no longer resolve to an object in the source database are
                // skipped.
                foreach (IfcBase item in addOns.Where(x => x!=null))
                {
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, retval.IfcId);
                }
            }
        }
        }

        /// <summary>
        /// Does nothing: this type takes no action when it is copied as an add-on of another
        /// object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// For this type, SameData and SameContent are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow equality on the stored entries. References count as equal only when they hold
        /// the same ids, and a null argument or any other type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcCurveStyleFontAndScaling other = item as IfcCurveStyleFontAndScaling;
                if(other != null)
                    return
                        this.Name == other.Name
                        && this.CurveFont == other.CurveFont
                        && this.CurveFontScaling == other.CurveFontScaling
                        ;
            }
            return false;
        }



        
        /// <summary>
        /// CRC32 over the three fields in declaration order. Every construction path and the
        /// duplicate lookup call this one function, so changing the fields or their order changes
        /// which objects are found as duplicates.
        /// </summary>
        private static uint ComputeContentHash(
                                                Entry<IfcId> name_1
                                                ,Entry<IfcId> curveFont_2
                                                ,Entry<double> curveFontScaling_3
                                            )
        {
            Crc32 calc = new Crc32();
            calc.Add(name_1);
            calc.Add(curveFont_2);
            calc.Add(curveFontScaling_3);
            return calc.Inverse;
        }



        /// <summary>
        /// Returns no hook ids: objects of this type are never add-ons of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// References add the deep hash of the object they point to rather than their id. Equal
        /// content in databases with different numbering therefore hashes alike, which matches
        /// DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 retval = new Crc32();
            
            retval.AddDeepHash(Database, Name, addOns);
            retval.AddDeepHash(Database, CurveFont, addOns);
            retval.Add(CurveFontScaling);
            
            
            // A null addOns dictionary and an object with no add-on entry both hash as a null
            // add-on list.
            List<IfcId> itemAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnIds) ?
                addOnIds
                : null;
            retval.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            
            return retval.Inverse;
        }

        /// <summary>
        /// Deep equality across two databases. References are compared by the content they reach,
        /// the scaling value is compared directly, and then the two objects' add-on lists are
        /// compared as sets; the first mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcCurveStyleFontAndScaling other))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, CurveFont, thisAddOns, other.Database, other.CurveFont, itemAddOns))
                return false;
            if (CurveFontScaling != other.CurveFontScaling)
                return false;
            
            List<IfcId> thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnIds1) ?
                addOnIds1
                : null;
            List<IfcId> targetItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnIds2) ?
                addOnIds2
                : null;
            // Each add-on list is looked up in its own dictionary under its own id, and is null
            // when the dictionary or the entry is missing, the same as in DeepHash.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, other.Database, targetItemAddOns, itemAddOns, true);
        }
    }
}
