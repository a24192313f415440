#pragma warning disable CS1591, CS0108
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
    ///<summary>
    /// An entity representing a transformation operator that transforms a two-dimensional coordinate system into another two-dimensional coordinate system, where the scale factors of the two axes do not have to be the same. The CartesianTransformationOperator2DnonUniform has an additional scaling factor to the IfcCartesianTransformationOperator2D in order to allow scaling of the second axis.
    ///
    /// In an IfcCoordinateReferenceSystem, *Scale2* has to be applied independently from the value of *Scale* to form true (X,Y,Z) coordinates.
    /// </summary>
    /// <param name="Scale2">Additional scale parameter of the second axis.
    /// 
    /// NOTE The scale parameter is used to transform width, breadth, base, depth, etc., along the second axis, or, in case of an IfcCoordinateReferenceSystem, to form true (X,Y,Z) coordinates.</param>
    public sealed class IfcCartesianTransformationOperator2DnonUniform : IfcCartesianTransformationOperator2D
    {
        /// <summary>
        /// Scale factor for the second axis only. Scale, inherited from the base class, still
        /// covers the first axis, so the two factors can differ.
        /// </summary>
        public readonly Entry<double> Scale2;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCartesianTransformationOperator2DnonUniform;
        }

        ///<summary>
        /// An entity representing a transformation operator that transforms a two-dimensional coordinate system into another two-dimensional coordinate system, where the scale factors of the two axes do not have to be the same. The CartesianTransformationOperator2DnonUniform has an additional scaling factor to the IfcCartesianTransformationOperator2D in order to allow scaling of the second axis.
        ///
        /// In an IfcCoordinateReferenceSystem, *Scale2* has to be applied independently from the value of *Scale* to form true (X,Y,Z) coordinates.
        /// </summary>
        /// <param name="Scale2">Additional scale parameter of the second axis.
        /// 
        /// NOTE The scale parameter is used to transform width, breadth, base, depth, etc., along the second axis, or, in case of an IfcCoordinateReferenceSystem, to form true (X,Y,Z) coordinates.</param>
        public IfcCartesianTransformationOperator2DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5) : this(database,id,axis1_1,axis2_2,localOrigin_3,scale_4,scale2_5, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5)) { AddToDatabase(); }
        /// <summary>
        /// This constructor takes a precomputed content hash and does not register the object.
        /// Spawn and SpawnDeepCopyTo rely on that to build probe instances with a null database and
        /// IfcId.Null for lookup, without adding anything to a database.
        /// </summary>
        IfcCartesianTransformationOperator2DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5, uint contentHash) : base(database,id,axis1_1,axis2_2,localOrigin_3,scale_4,contentHash)
        {
            this.Scale2 = scale2_5;
        }
        
        ///<summary>
        /// An entity representing a transformation operator that transforms a two-dimensional coordinate system into another two-dimensional coordinate system, where the scale factors of the two axes do not have to be the same. The CartesianTransformationOperator2DnonUniform has an additional scaling factor to the IfcCartesianTransformationOperator2D in order to allow scaling of the second axis.
        ///
        /// In an IfcCoordinateReferenceSystem, *Scale2* has to be applied independently from the value of *Scale* to form true (X,Y,Z) coordinates.
        /// </summary>
        /// <param name="Scale2">Additional scale parameter of the second axis.
        /// 
        /// NOTE The scale parameter is used to transform width, breadth, base, depth, etc., along the second axis, or, in case of an IfcCoordinateReferenceSystem, to form true (X,Y,Z) coordinates.</param>
        public static IfcCartesianTransformationOperator2DnonUniform Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5)
        {
            // The hash covers the five attribute values exactly as given. Reference ids are hashed
            // as ids, not by the content they point to, so two operators with equal axes under
            // different ids hash differently.
            var hashCode = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5);
            // The probe instance is never added to the database. It only carries the hash and
            // attributes that ExistingIfcId matches against.
            var ids = db.ExistingIfcId(new IfcCartesianTransformationOperator2DnonUniform(null,IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, hashCode));
            // When one or more stored entities match, the one with the lowest id is returned.
            // Repeated Spawn calls with equal arguments therefore yield the same instance instead
            // of a duplicate.
            if (ids != null)
            {
                return (IfcCartesianTransformationOperator2DnonUniform)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            // A new entity takes the id one past the current maximum. Ids stay unique only if
            // nothing else allocates ids between MaxIfcId and AddToDatabase.
            var s = new IfcCartesianTransformationOperator2DnonUniform(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, hashCode);
            s.AddToDatabase();
            return s;
        }
        public static (bool, IfcBase) TryCartesianTransformationOperator2DnonUniformFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool valid = true;
            string attrString;
            // A missing trailing attribute is treated as "$", so a short attribute list is read as
            // unset values rather than an index error.
            attrString = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> arg4;
            // A parse failure does not stop the import. The error is reported, the attribute falls
            // back to a Null entry and valid becomes false, but an entity is still built and
            // registered.
            if (!ImportIO.TryFromIfcString(attrString, out arg4))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2DnonUniform " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            attrString = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> arg5;
            if (!ImportIO.TryFromIfcString(attrString, out arg5))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2DnonUniform " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            attrString = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> arg6;
            if (!ImportIO.TryFromIfcString(attrString, out arg6))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2DnonUniform " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            attrString = (3 < data.Count) ? data[3] : "$";
            Entry<double> arg7;
            if (!ImportIO.TryFromIfcString(attrString, out arg7))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2DnonUniform " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attrString);
                // A double that fails to parse becomes a Null entry holding 0.0. The zero is only
                // a placeholder beside DataEntry.Null.
                arg7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            attrString = (4 < data.Count) ? data[4] : "$";
            Entry<double> arg8;
            if (!ImportIO.TryFromIfcString(attrString, out arg8))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator2DnonUniform " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attrString);
                arg8 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // The public constructor adds the entity to the database even when valid is false, so
            // callers must check the flag themselves.
            return (valid, new IfcCartesianTransformationOperator2DnonUniform(database, id, arg4, arg5, arg6, arg7, arg8));
        }

        public override string ToString()
        {
            // Attribute order here must match the parse order in
            // TryCartesianTransformationOperator2DnonUniformFromIfcString: Axis1, Axis2,
            // LocalOrigin, Scale, Scale2. Otherwise written text will not read back the same.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCARTESIANTRANSFORMATIONOPERATOR2DNONUNIFORM({ImportIO.ToIfcString(Axis1)},{ImportIO.ToIfcString(Axis2)},{ImportIO.ToIfcString(LocalOrigin)},{ImportIO.ToIfcString(Scale)},{ImportIO.ToIfcString(Scale2)});";
        }
        /// <summary>
        /// Scale2 is a plain number, so this type adds no references beyond those of the base
        /// class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcIdCopy = IfcId.IfcIdCopy(map);
            var ifcIdCopy2 = Axis1.IfcIdCopy(map);
            var ifcIdCopy3 = Axis2.IfcIdCopy(map);
            var ifcIdCopy4 = LocalOrigin.IfcIdCopy(map);
            // The public constructor registers the copy in other itself, which is why item is
            // never used afterwards. Scale values are copied as they are, while ids are remapped
            // through map.
            var item = new IfcCartesianTransformationOperator2DnonUniform(other, ifcIdCopy, ifcIdCopy2, ifcIdCopy3, ifcIdCopy4, Scale, Scale2);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied. This check stops shared or cyclic references
            // from producing duplicates and lets recursion end.
            if (map.ContainsKey(IfcId))
            {
                return;
            }
            // Referenced entities are spawned first so the hash and equality test below work on
            // target-side ids.
            var ifcIdSpawn = Axis1.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var ifcIdSpawn2 = Axis2.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var ifcIdSpawn3 = LocalOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hashCode = ComputeContentHash(ifcIdSpawn, ifcIdSpawn2, ifcIdSpawn3, Scale, Scale2);
            var ids = target.ExistingIfcId(new IfcCartesianTransformationOperator2DnonUniform(null, IfcId.Null, ifcIdSpawn, ifcIdSpawn2, ifcIdSpawn3, Scale, Scale2, hashCode));
            if (ids != null)
            {
                // Candidates are tried in ascending id order, so the lowest matching id wins, as
                // in Spawn. Equal content hashes are not enough: a candidate is reused only if
                // DeepEquals, add-ons included, also succeeds.
                foreach (var id in ids.OrderBy(x => x.Id))
                {
                    var item = (IfcCartesianTransformationOperator2DnonUniform)target.GetObject(id);
                    if (DeepEquals(thisAddOns, item, targetAddOns, false)) { map.Add(IfcId, id); return; }
                }
            }
            var item2 = new IfcCartesianTransformationOperator2DnonUniform(target, new IfcId(target.MaxIfcId() + 1),ifcIdSpawn, ifcIdSpawn2, ifcIdSpawn3, Scale, Scale2, hashCode);
            item2.AddToDatabase();
            // The map entry is added before add-ons are spawned, so any add-on that points back
            // here resolves to the new copy.
            map.Add(IfcId, item2.IfcId);
            // thisAddOns must not be null here, because TryGetValue is called on it directly,
            // unlike in DeepHash and DeepEquals.
            bool flag=thisAddOns.TryGetValue(IfcId, out List<IfcId> value);
            if (flag && value != null)
            {
                foreach (var x in value.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item2.IfcId);
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            // The exact type check needs no ClassId test, because this class is sealed and cannot
            // have subclasses.
            if (!(item is IfcCartesianTransformationOperator2DnonUniform that))
            {
                return false;
            }
            if (!(Axis1==that.Axis1))
            {
                return false;
            }
            if (!(Axis2==that.Axis2))
            {
                return false;
            }
            if (!(LocalOrigin==that.LocalOrigin))
            {
                return false;
            }
            if (!(Scale==that.Scale))
            {
                return false;
            }
            if (!(Scale2==that.Scale2))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Field order in this hash must match the order of the constructor arguments. It is the
        /// key that ExistingIfcId matches on, so a change here stops existing entities from being
        /// found again.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, axis1_1);
            ImportIO.Add(crc, axis2_2);
            ImportIO.Add(crc, localOrigin_3);
            ImportIO.Add(crc, scale_4);
            ImportIO.Add(crc, scale2_5);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, references are hashed by the content they point to, and
        /// add-ons are included. Two copies in different databases with different ids can therefore
        /// hash the same.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Axis1, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Axis2, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LocalOrigin, addOns);
            ImportIO.Add(crc, Scale);
            ImportIO.Add(crc, Scale2);
            List<IfcId> idList = null;
            bool flag=addOns != null && addOns.TryGetValue(IfcId, out idList);
            // When addOns is null or has no entry for this id, a null list is passed, so an entity
            // without add-ons hashes in the same way either way.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, flag ? idList : null, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcCartesianTransformationOperator2DnonUniform typed))
            {
                return false;
            }
            if (!(ImportDeepComparison.DeepEquals(Database, Axis1, thisAddOns, typed.Database, typed.Axis1, itemAddOns)))
            {
                return false;
            }
            if (!(ImportDeepComparison.DeepEquals(Database, Axis2, thisAddOns, typed.Database, typed.Axis2, itemAddOns)))
            {
                return false;
            }
            if (!(ImportDeepComparison.DeepEquals(Database, LocalOrigin, thisAddOns, typed.Database, typed.LocalOrigin, itemAddOns)))
            {
                return false;
            }

            if (!(Scale==typed.Scale))
            {
                return false;
            }

            if (!(Scale2==typed.Scale2))
            {
                return false;
            }

            List<IfcId> thisAddOnList = null;
            bool flag=thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnList);
            List<IfcId> itemAddOnList = null;
            bool flag2=itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out itemAddOnList);
            // Add-on lists are compared as sets. A missing entry on either side is passed as null,
            // as in DeepHash, so that hash and equality stay consistent.
            if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, flag ? thisAddOnList : null, thisAddOns, typed.Database, flag2 ? itemAddOnList : null, itemAddOns, true)))
            {
                return false;
            }
            return true;
        }
    }
}
