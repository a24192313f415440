/*
 * Models a boundary edge condition entity in an IfcDatabase. It has a name, passed to the
 * IfcBoundaryCondition base, and six stiffness entries, three translational and three rotational,
 * each stored as an Entry<IfcId>. Spawn adds an instance only after reusing the lowest-id stored
 * entity with equal content, if one exists. The public constructor, used by import and AddCopyTo,
 * registers directly. Import reads the name with the plain parser and the six stiffness values as
 * select values resolved against the database, and ToString writes all seven back as select values
 * in the same order. Copying, hashing and both comparisons visit the stiffness fields in the fixed
 * order translational X, Y, Z, then rotational X, Y, Z.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type tests in SameContent and DeepEquals can only succeed for this exact
    /// class.
    /// </summary>
    public sealed class IfcBoundaryEdgeCondition : IfcBoundaryCondition
    {
        /// <summary>
        /// Each stiffness field is an Entry whose Data tells whether it holds a value. Only when
        /// Data is Value and the id is not null does ReferencedIfcIds report it. The fields are
        /// readonly, so they never change after construction, which keeps the stored content hash
        /// in step with the content.
        /// </summary>
        public readonly Entry<IfcId> TranslationalStiffnessByLengthX;
        public readonly Entry<IfcId> TranslationalStiffnessByLengthY;
        public readonly Entry<IfcId> TranslationalStiffnessByLengthZ;
        /// <summary>
        /// The rotational entries follow the same rules as the translational ones above and come
        /// after them in every ordered operation.
        /// </summary>
        public readonly Entry<IfcId> RotationalStiffnessByLengthX;
        public readonly Entry<IfcId> RotationalStiffnessByLengthY;
        public readonly Entry<IfcId> RotationalStiffnessByLengthZ;
            
        /// <summary>
        /// SameContent checks the compared item's class id against this value.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcBoundaryEdgeCondition;

        //--> search/create constructors
                public IfcBoundaryEdgeCondition(
            IfcDatabase database
            , IfcId id
            , Entry<IfcId> name_1
            , Entry<IfcId> translationalStiffnessByLengthX_2
            , Entry<IfcId> translationalStiffnessByLengthY_3
            , Entry<IfcId> translationalStiffnessByLengthZ_4
            , Entry<IfcId> rotationalStiffnessByLengthX_5
            , Entry<IfcId> rotationalStiffnessByLengthY_6
            , Entry<IfcId> rotationalStiffnessByLengthZ_7) : 
                this(
                database,  
                id,
                name_1 ,
                        translationalStiffnessByLengthX_2 ,
                        translationalStiffnessByLengthY_3 ,
                        translationalStiffnessByLengthZ_4 ,
                        rotationalStiffnessByLengthX_5 ,
                        rotationalStiffnessByLengthY_6 ,
                        rotationalStiffnessByLengthZ_7 ,
                    ComputeContentHash(
                    name_1 ,
                        translationalStiffnessByLengthX_2 ,
                        translationalStiffnessByLengthY_3 ,
                        translationalStiffnessByLengthZ_4 ,
                        rotationalStiffnessByLengthX_5 ,
                        rotationalStiffnessByLengthY_6 ,
                        rotationalStiffnessByLengthZ_7 ))
        {
            // The public constructor registers itself here, after the private constructor has
            // stored every field. So import results and AddCopyTo copies always land in the
            // database they were given.
            AddToDatabase();
        }
        /// <summary>
        /// Private and non-registering. The base receives only the name and the hash, and the six
        /// stiffness entries are stored here in parameter order. Spawn relies on this to build an
        /// unregistered probe and to build its result before adding it.
        /// </summary>
        private IfcBoundaryEdgeCondition(
            IfcDatabase database
            , IfcId id
            , Entry<IfcId> name_1
            , Entry<IfcId> translationalStiffnessByLengthX_2
            , Entry<IfcId> translationalStiffnessByLengthY_3
            , Entry<IfcId> translationalStiffnessByLengthZ_4
            , Entry<IfcId> rotationalStiffnessByLengthX_5
            , Entry<IfcId> rotationalStiffnessByLengthY_6
            , Entry<IfcId> rotationalStiffnessByLengthZ_7
            , uint contentHash) : base(
            database 
            , id 
            ,
                    name_1 
                        , contentHash)
        {
            TranslationalStiffnessByLengthX = translationalStiffnessByLengthX_2;
            TranslationalStiffnessByLengthY = translationalStiffnessByLengthY_3;
            TranslationalStiffnessByLengthZ = translationalStiffnessByLengthZ_4;
            RotationalStiffnessByLengthX = rotationalStiffnessByLengthX_5;
            RotationalStiffnessByLengthY = rotationalStiffnessByLengthY_6;
            RotationalStiffnessByLengthZ = rotationalStiffnessByLengthZ_7;
        }
        public static IfcBoundaryEdgeCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByLengthX_2, Entry<IfcId> translationalStiffnessByLengthY_3, Entry<IfcId> translationalStiffnessByLengthZ_4, Entry<IfcId> rotationalStiffnessByLengthX_5, Entry<IfcId> rotationalStiffnessByLengthY_6, Entry<IfcId> rotationalStiffnessByLengthZ_7)
        {
            // Computed by the same function the public constructor uses, so the probe's hash
            // equals that of any stored entity built from the same seven entries.
            uint contentHash = ComputeContentHash(
                name_1 ,
                        translationalStiffnessByLengthX_2 ,
                        translationalStiffnessByLengthY_3 ,
                        translationalStiffnessByLengthZ_4 ,
                        rotationalStiffnessByLengthX_5 ,
                        rotationalStiffnessByLengthY_6 ,
                        rotationalStiffnessByLengthZ_7 );
            // The probe has a null database and IfcId.Null and is never registered; it exists only
            // to be matched against stored entities.
            var existingIds = db.ExistingIfcId(new IfcBoundaryEdgeCondition(
                null,
                IfcId.Null,
                name_1 ,
                        translationalStiffnessByLengthX_2 ,
                        translationalStiffnessByLengthY_3 ,
                        translationalStiffnessByLengthZ_4 ,
                        rotationalStiffnessByLengthX_5 ,
                        rotationalStiffnessByLengthY_6 ,
                        rotationalStiffnessByLengthZ_7 ,
                        contentHash));
            // When several stored entities match, the one with the smallest id is returned.
            if(existingIds!=null) 
                return (IfcBoundaryEdgeCondition)db.GetObject(new IfcId(existingIds.Select(x=>x.Id).Min()));
            // create new rooted entity
            var ret = new IfcBoundaryEdgeCondition(
                db,
                new IfcId(db.MaxIfcId() + 1), 
                name_1 ,
                        translationalStiffnessByLengthX_2 ,
                        translationalStiffnessByLengthY_3 ,
                        translationalStiffnessByLengthZ_4 ,
                        rotationalStiffnessByLengthX_5 ,
                        rotationalStiffnessByLengthY_6 ,
                        rotationalStiffnessByLengthZ_7 ,
                contentHash);
            // Reached only when nothing matched. ret got the id one above the current maximum (41
            // gives 42), and is added here because the private constructor does not register.
            ret.AddToDatabase();
            return ret;
        }
        #region Import
        public static (bool,IfcBase) TryBoundaryEdgeConditionFromIfcString(
            IfcDatabase database, 
            IfcId id,
            QGuid c, 
            List<string> data)
        {
            var ok = true;
                    string s;
                    //0: UNIQUE IfcLabel,
                    Entry<IfcId> name_1;
                // Indices past the end of data read as "$". For example, a list of three strings
                // leaves indices 3 to 6 reading "$", and each of those attributes is parsed as a
                // null.
                s = data.Count > 0  ? data[0] : "$";
                // The name goes through the plain TryFromIfcString without the database, unlike
                // the six stiffness values below.
                if(!ImportIO.TryFromIfcString(s, out name_1))
                {
                    // On failure the name falls back to a Null entry, an error naming the entity
                    // id is reported, and ok becomes false. Parsing continues with the remaining
                    // attributes.
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+s);
                    name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                    //1: IfcLinearStiffnessMeasure,
                    Entry<IfcId> translationalStiffnessByLengthX_2;
                s = data.Count > 1  ? data[1] : "$";
                // Stiffness values are parsed as select values, with the database passed in so the
                // parser can resolve them. The failure message therefore names SELECT (IfcId).
                if(!ImportIO.TrySelectFromIfcString(s, database, out translationalStiffnessByLengthX_2))
                {
                    // The same fallback applies as for the name: a Null entry, an error message
                    // and ok set to false. ok is never reset to true, so one failed attribute
                    // makes the whole result report failure.
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
                    translationalStiffnessByLengthX_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                    //2: IfcLinearStiffnessMeasure,
                    Entry<IfcId> translationalStiffnessByLengthY_3;
                s = data.Count > 2  ? data[2] : "$";
                if(!ImportIO.TrySelectFromIfcString(s, database, out translationalStiffnessByLengthY_3))
                {
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
                    translationalStiffnessByLengthY_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                    //3: IfcLinearStiffnessMeasure,
                    Entry<IfcId> translationalStiffnessByLengthZ_4;
                s = data.Count > 3  ? data[3] : "$";
                if(!ImportIO.TrySelectFromIfcString(s, database, out translationalStiffnessByLengthZ_4))
                {
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
                    translationalStiffnessByLengthZ_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                    //4: IfcRotationalStiffnessMeasure,
                    Entry<IfcId> rotationalStiffnessByLengthX_5;
                s = data.Count > 4  ? data[4] : "$";
                // The rotational attributes start at index 4. Because every attribute is attempted
                // even after an earlier failure, each bad attribute gets its own error message.
                if(!ImportIO.TrySelectFromIfcString(s, database, out rotationalStiffnessByLengthX_5))
                {
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
                    rotationalStiffnessByLengthX_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                    //5: IfcRotationalStiffnessMeasure,
                    Entry<IfcId> rotationalStiffnessByLengthY_6;
                s = data.Count > 5  ? data[5] : "$";
                if(!ImportIO.TrySelectFromIfcString(s, database, out rotationalStiffnessByLengthY_6))
                {
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
                    rotationalStiffnessByLengthY_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                    //6: IfcRotationalStiffnessMeasure,
                    Entry<IfcId> rotationalStiffnessByLengthZ_7;
                s = data.Count > 6  ? data[6] : "$";
                if(!ImportIO.TrySelectFromIfcString(s, database, out rotationalStiffnessByLengthZ_7))
                {
                    ok = false;
                    Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
                    rotationalStiffnessByLengthZ_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }

            // The object is built through the public constructor, so it is registered in the
            // database even when ok is false. The flag is the only sign that some entries were
            // replaced by Null.
            return (ok,
                new IfcBoundaryEdgeCondition(
                    database,
                    id,
                            name_1 ,
                                translationalStiffnessByLengthX_2 ,
                                translationalStiffnessByLengthY_3 ,
                                translationalStiffnessByLengthZ_4 ,
                                rotationalStiffnessByLengthX_5 ,
                                rotationalStiffnessByLengthY_6 ,
                                rotationalStiffnessByLengthZ_7 
                        ));
        }

        #endregion
        public override string ToString()
        {
            // All seven attributes, the name included, are written with SelectToIfcString and
            // Database. The output order matches the import indices 0 to 6.
            return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYEDGECONDITION("
                            + ImportIO.SelectToIfcString(Name, Database) + ","
                            + ImportIO.SelectToIfcString(TranslationalStiffnessByLengthX, Database) + ","
                            + ImportIO.SelectToIfcString(TranslationalStiffnessByLengthY, Database) + ","
                            + ImportIO.SelectToIfcString(TranslationalStiffnessByLengthZ, Database) + ","
                            + ImportIO.SelectToIfcString(RotationalStiffnessByLengthX, Database) + ","
                            + ImportIO.SelectToIfcString(RotationalStiffnessByLengthY, Database) + ","
                            + ImportIO.SelectToIfcString(RotationalStiffnessByLengthZ, Database) + ");";
        }

        #region Traversal
        /// <summary>
        /// Yields the base's ids first, then each stiffness id in field order.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // add range and iterate if necessary in the individual field extractions
                foreach(var v in base.ReferencedIfcIds())
                    yield return v;
                // An entry counts only when its Data is Value and its id is not null. For example,
                // if only TranslationalStiffnessByLengthX holds id 12 and the other five are null
                // or not values, the method yields the base's ids followed by 12 alone.
                if(TranslationalStiffnessByLengthX.Data==DataEntry.Value)
                {
                var v = TranslationalStiffnessByLengthX.Value;
                if(!v.IsNull)
                    yield return TranslationalStiffnessByLengthX.Value;
                }
                if(TranslationalStiffnessByLengthY.Data==DataEntry.Value)
                {
                var v = TranslationalStiffnessByLengthY.Value;
                if(!v.IsNull)
                    yield return TranslationalStiffnessByLengthY.Value;
                }
                if(TranslationalStiffnessByLengthZ.Data==DataEntry.Value)
                {
                var v = TranslationalStiffnessByLengthZ.Value;
                if(!v.IsNull)
                    yield return TranslationalStiffnessByLengthZ.Value;
                }
                // The rotational entries are checked the same way, after the translational ones.
                if(RotationalStiffnessByLengthX.Data==DataEntry.Value)
                {
                var v = RotationalStiffnessByLengthX.Value;
                if(!v.IsNull)
                    yield return RotationalStiffnessByLengthX.Value;
                }
                if(RotationalStiffnessByLengthY.Data==DataEntry.Value)
                {
                var v = RotationalStiffnessByLengthY.Value;
                if(!v.IsNull)
                    yield return RotationalStiffnessByLengthY.Value;
                }
                if(RotationalStiffnessByLengthZ.Data==DataEntry.Value)
                {
                var v = RotationalStiffnessByLengthZ.Value;
                if(!v.IsNull)
                    yield return RotationalStiffnessByLengthZ.Value;
                }

        }
        #endregion
        #region copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and all seven entries, the name included, are rewritten through
            // map into ids for the target database.
            var id = IfcId.IfcIdCopy(map);
                Entry<IfcId> name_1 = Name.IfcIdCopy(map);
                Entry<IfcId> translationalStiffnessByLengthX_2 = TranslationalStiffnessByLengthX.IfcIdCopy(map);
                Entry<IfcId> translationalStiffnessByLengthY_3 = TranslationalStiffnessByLengthY.IfcIdCopy(map);
                Entry<IfcId> translationalStiffnessByLengthZ_4 = TranslationalStiffnessByLengthZ.IfcIdCopy(map);
                Entry<IfcId> rotationalStiffnessByLengthX_5 = RotationalStiffnessByLengthX.IfcIdCopy(map);
                Entry<IfcId> rotationalStiffnessByLengthY_6 = RotationalStiffnessByLengthY.IfcIdCopy(map);
                Entry<IfcId> rotationalStiffnessByLengthZ_7 = RotationalStiffnessByLengthZ.IfcIdCopy(map);
            // The public constructor registers the copy in other. Nothing is returned, so callers
            // find the copy through map and the target database.
            new IfcBoundaryEdgeCondition(other,  id ,name_1 ,
                        translationalStiffnessByLengthX_2 ,
                        translationalStiffnessByLengthY_3 ,
                        translationalStiffnessByLengthZ_4 ,
                        rotationalStiffnessByLengthX_5 ,
                        rotationalStiffnessByLengthY_6 ,
                        rotationalStiffnessByLengthZ_7 
                );
        }
        #endregion
        #region same

        public override bool SameData(IIfcBase item)
        {
            // SameData gives the same answer as SameContent for this type.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares the stored entries with ==, field by field, after confirming the class id.
            // DeepEquals, by contrast, follows the entries through each object's database.
            return item is IfcBoundaryEdgeCondition i 
                //  Base
                //common base comparison
                && IfcClassId.IfcBoundaryEdgeCondition == i.ClassId()
                && this.Name == i.Name
                && this.TranslationalStiffnessByLengthX == i.TranslationalStiffnessByLengthX
                && this.TranslationalStiffnessByLengthY == i.TranslationalStiffnessByLengthY
                && this.TranslationalStiffnessByLengthZ == i.TranslationalStiffnessByLengthZ
                && this.RotationalStiffnessByLengthX == i.RotationalStiffnessByLengthX
                && this.RotationalStiffnessByLengthY == i.RotationalStiffnessByLengthY
                && this.RotationalStiffnessByLengthZ == i.RotationalStiffnessByLengthZ;
        }


        #endregion
        #region Custom
        static uint ComputeContentHash(
                Entry<IfcId> name_1,
                        Entry<IfcId> translationalStiffnessByLengthX_2,
                        Entry<IfcId> translationalStiffnessByLengthY_3,
                        Entry<IfcId> translationalStiffnessByLengthZ_4,
                        Entry<IfcId> rotationalStiffnessByLengthX_5,
                        Entry<IfcId> rotationalStiffnessByLengthY_6,
                        Entry<IfcId> rotationalStiffnessByLengthZ_7)
        {
            // The Add calls run in attribute order, and that order determines the hash. Reordering
            // them would stop new hashes from matching those already stored for existing entities.
            var crc = new Crc32();
            crc.Add(name_1);
            crc.Add(translationalStiffnessByLengthX_2);
            crc.Add(translationalStiffnessByLengthY_3);
            crc.Add(translationalStiffnessByLengthZ_4);
            crc.Add(rotationalStiffnessByLengthX_5);
            crc.Add(rotationalStiffnessByLengthY_6);
            crc.Add(rotationalStiffnessByLengthZ_7);
            return crc.Inverse;
        }

        /// <summary>
        /// Reports no entities that this one is added onto.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();// all addons
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Each of the seven entries is hashed through AddDeepHash with Database and addOns, in
            // the same order that DeepEquals compares them.
            crc.AddDeepHash(Database, Name, addOns);            
            crc.AddDeepHash(Database, TranslationalStiffnessByLengthX, addOns);            
            crc.AddDeepHash(Database, TranslationalStiffnessByLengthY, addOns);            
            crc.AddDeepHash(Database, TranslationalStiffnessByLengthZ, addOns);            
            crc.AddDeepHash(Database, RotationalStiffnessByLengthX, addOns);            
            crc.AddDeepHash(Database, RotationalStiffnessByLengthY, addOns);            
            crc.AddDeepHash(Database, RotationalStiffnessByLengthZ, addOns);            
		    // go through addOns related to this
		    List<IfcId> deepIds;
		    // Add-ons listed under this entity's id are hashed as one set. When there is no map or
		    // no entry, null is passed.
		    if ((addOns==null) || !addOns.TryGetValue(this.IfcId, out deepIds))
                deepIds = null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
			var s = item as IfcBoundaryEdgeCondition;
			// Because the class is sealed, this type test alone guarantees the item is exactly
			// this class.
			if (s == null)
				return false;
                    // The comparison follows each entry through its own database and returns false
                    // at the first field that differs, starting with the name.
                    if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s.Database, s.Name, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByLengthX, thisAddOns, s.Database, s.TranslationalStiffnessByLengthX, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByLengthY, thisAddOns, s.Database, s.TranslationalStiffnessByLengthY, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByLengthZ, thisAddOns, s.Database, s.TranslationalStiffnessByLengthZ, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessByLengthX, thisAddOns, s.Database, s.RotationalStiffnessByLengthX, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessByLengthY, thisAddOns, s.Database, s.RotationalStiffnessByLengthY, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessByLengthZ, thisAddOns, s.Database, s.RotationalStiffnessByLengthZ, itemAddOns))
                    return false;
				// must be same addOns related to the same object 
				List<IfcId> thisDeep;
				List<IfcId> otherDeep;
				// Each side's add-on list is looked up by that object's own id. Missing lists
				// become null before the final set comparison.
				if ((thisAddOns == null) || !thisAddOns.TryGetValue(this.IfcId, out thisDeep))
					thisDeep = null;
				if ((itemAddOns == null) || !itemAddOns.TryGetValue(s.IfcId, out otherDeep))
					otherDeep = null;
			// The result depends on the add-on sets only after all seven fields have already
			// compared equal.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDeep, thisAddOns, s.Database, otherDeep, itemAddOns, true);
        }

        #endregion
    }

}
