#pragma warning disable CS1591, CS0108
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
    ///<summary>
    /// An IfcCartesianTransformationOperator3D defines a transformation operator that transforms a three-dimensional Cartesian coordinate system into another three-dimensional Cartesian coordinate system by using three translations, three rotations and a uniform-scaling operator. The same scale is applied to all axes.
    ///
    /// The algorithm for the Cartesian Transformation operation between two three-dimensional Cartesian coordinate systems - the u-v-w system, defined by the base vectors (0), (0) and (0), and the x-y-z system, defined by the base vectors (0), (0) and (0) - is assumed to be as follows.
    /// 
    /// (1) Scaling in the u-v-w coordinate system is described by (0) = (0)*scale, (0) = (0)*scale, (0) = (0)*scale where (0) is the origin of the Cartesian coordinate system (x,y,z) in (u,v,w). (0), (0) and (0) together with scale constitute the base vectors of the scaled (u,v,w) coordinate system.
    /// (2) Let (0) be the Cartesian component of a right-handed vector relative to a given rectangular coordinate system, given by (0), and let (0) and (0) be single column vectors giving the Cartesian components of the same vector relative to the rectangular coordinate systems given by (0) and (0) respectively.
    /// (3) (0) and (0) are related by (0) = (0)*(0)
    /// 
    /// where (0) is the rotation matrix given by (0) = ( (0)_u, (0)_v, (0)_w ), with the column vector (0) given by (0)_u = (0) / |(0)|, (0)_w = (0)_u x (0) / | (0)_u x (0)|, and (0)_v = (0)_u x (0)_w
    /// 
    /// It is not generally advisable to connect two IfcCartesianTransformationOperators3Ds together. If this should occur, this shall be regarded as a concatenation of the two operators.
    ///
    /// </summary>
    /// <param name="Axis3">$
    /// 
    /// 
    /// 
    /// NOTE Axis3 can also be omitted reducing this operator to IfcCartesianTransformationOperator2D</param>
    public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator
    {
        /// <summary>
        /// Third axis reference. It may be unset, since ReferencedIfcIds only returns it when it
        /// holds a non-null value.
        /// </summary>
        public readonly Entry<IfcId> Axis3;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCartesianTransformationOperator3D;
        }

        ///<summary>
        /// An IfcCartesianTransformationOperator3D defines a transformation operator that transforms a three-dimensional Cartesian coordinate system into another three-dimensional Cartesian coordinate system by using three translations, three rotations and a uniform-scaling operator. The same scale is applied to all axes.
        ///
        /// The algorithm for the Cartesian Transformation operation between two three-dimensional Cartesian coordinate systems - the u-v-w system, defined by the base vectors (0), (0) and (0), and the x-y-z system, defined by the base vectors (0), (0) and (0) - is assumed to be as follows.
        /// 
        /// (1) Scaling in the u-v-w coordinate system is described by (0) = (0)*scale, (0) = (0)*scale, (0) = (0)*scale where (0) is the origin of the Cartesian coordinate system (x,y,z) in (u,v,w). (0), (0) and (0) together with scale constitute the base vectors of the scaled (u,v,w) coordinate system.
        /// (2) Let (0) be the Cartesian component of a right-handed vector relative to a given rectangular coordinate system, given by (0), and let (0) and (0) be single column vectors giving the Cartesian components of the same vector relative to the rectangular coordinate systems given by (0) and (0) respectively.
        /// (3) (0) and (0) are related by (0) = (0)*(0)
        /// 
        /// where (0) is the rotation matrix given by (0) = ( (0)_u, (0)_v, (0)_w ), with the column vector (0) given by (0)_u = (0) / |(0)|, (0)_w = (0)_u x (0) / | (0)_u x (0)|, and (0)_v = (0)_u x (0)_w
        /// 
        /// It is not generally advisable to connect two IfcCartesianTransformationOperators3Ds together. If this should occur, this shall be regarded as a concatenation of the two operators.
        ///
        /// </summary>
        /// <param name="Axis3">$
        /// 
        /// 
        /// 
        /// NOTE Axis3 can also be omitted reducing this operator to IfcCartesianTransformationOperator2D</param>
        public IfcCartesianTransformationOperator3D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5) : this(database,id,axis1_1,axis2_2,localOrigin_3,scale_4,axis3_5, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5)) { AddToDatabase(); }
        /// <summary>
        /// This constructor is protected rather than private so subclasses can pass their own
        /// content hash. Like the 2D version, it does not register the object, which lets Spawn
        /// build unregistered probe instances.
        /// </summary>
        protected IfcCartesianTransformationOperator3D(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, uint contentHash) : base(database,id,axis1_1,axis2_2,localOrigin_3,scale_4,contentHash)
        {
            this.Axis3 = axis3_5;
        }
        
        ///<summary>
        /// An IfcCartesianTransformationOperator3D defines a transformation operator that transforms a three-dimensional Cartesian coordinate system into another three-dimensional Cartesian coordinate system by using three translations, three rotations and a uniform-scaling operator. The same scale is applied to all axes.
        ///
        /// The algorithm for the Cartesian Transformation operation between two three-dimensional Cartesian coordinate systems - the u-v-w system, defined by the base vectors (0), (0) and (0), and the x-y-z system, defined by the base vectors (0), (0) and (0) - is assumed to be as follows.
        /// 
        /// (1) Scaling in the u-v-w coordinate system is described by (0) = (0)*scale, (0) = (0)*scale, (0) = (0)*scale where (0) is the origin of the Cartesian coordinate system (x,y,z) in (u,v,w). (0), (0) and (0) together with scale constitute the base vectors of the scaled (u,v,w) coordinate system.
        /// (2) Let (0) be the Cartesian component of a right-handed vector relative to a given rectangular coordinate system, given by (0), and let (0) and (0) be single column vectors giving the Cartesian components of the same vector relative to the rectangular coordinate systems given by (0) and (0) respectively.
        /// (3) (0) and (0) are related by (0) = (0)*(0)
        /// 
        /// where (0) is the rotation matrix given by (0) = ( (0)_u, (0)_v, (0)_w ), with the column vector (0) given by (0)_u = (0) / |(0)|, (0)_w = (0)_u x (0) / | (0)_u x (0)|, and (0)_v = (0)_u x (0)_w
        /// 
        /// It is not generally advisable to connect two IfcCartesianTransformationOperators3Ds together. If this should occur, this shall be regarded as a concatenation of the two operators.
        ///
        /// </summary>
        /// <param name="Axis3">$
        /// 
        /// 
        /// 
        /// NOTE Axis3 can also be omitted reducing this operator to IfcCartesianTransformationOperator2D</param>
        public static IfcCartesianTransformationOperator3D Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5)
        {
            var hashCode = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5);
            // The probe instance has a null database and IfcId.Null. It only supplies the hash and
            // attributes that ExistingIfcId matches on, and it is never stored.
            var ids = db.ExistingIfcId(new IfcCartesianTransformationOperator3D(null,IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, hashCode));
            if (ids != null)
            {
                // The lowest matching id is returned, so equal arguments always resolve to the
                // same stored entity. The cast assumes ExistingIfcId only returns ids of this
                // exact class.
                return (IfcCartesianTransformationOperator3D)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            // A new id is max + 1. This stays unique only while nothing else allocates ids before
            // AddToDatabase.
            var s = new IfcCartesianTransformationOperator3D(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, hashCode);
            s.AddToDatabase();
            return s;
        }
        public static (bool, IfcBase) TryCartesianTransformationOperator3DFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool valid = true;
            string attrString;
            // A missing attribute is read as "$", so a short list yields unset values rather than
            // an index error.
            attrString = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> arg4;
            // On a parse failure the error is reported and the attribute is set to Null, but the
            // entity is still built. The constructor registers it even when valid ends up false.
            if (!ImportIO.TryFromIfcString(attrString, out arg4))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            attrString = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> arg5;
            if (!ImportIO.TryFromIfcString(attrString, out arg5))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            attrString = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> arg6;
            if (!ImportIO.TryFromIfcString(attrString, out arg6))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            attrString = (3 < data.Count) ? data[3] : "$";
            Entry<double> arg7;
            if (!ImportIO.TryFromIfcString(attrString, out arg7))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attrString);
                arg7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // Axis3 is the fifth attribute, after Scale. This order must match ToString and
            // ComputeContentHash.
            attrString = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> arg8;
            if (!ImportIO.TryFromIfcString(attrString, out arg8))
            {
                valid = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcCartesianTransformationOperator3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attrString);
                arg8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valid, new IfcCartesianTransformationOperator3D(database, id, arg4, arg5, arg6, arg7, arg8));
        }

        public override string ToString()
        {
            // The written attribute order mirrors the parse order, so an entity written here reads
            // back into the same fields.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCARTESIANTRANSFORMATIONOPERATOR3D({ImportIO.ToIfcString(Axis1)},{ImportIO.ToIfcString(Axis2)},{ImportIO.ToIfcString(LocalOrigin)},{ImportIO.ToIfcString(Scale)},{ImportIO.ToIfcString(Axis3)});";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            // Axis3 is yielded only when it holds a value with a non-null id. An unset or "$"
            // third axis therefore adds no dependency.
            if (Axis3.Data == DataEntry.Value && !Axis3.Value.IsNull)
            {
                yield return Axis3.Value;
            }
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcIdCopy = IfcId.IfcIdCopy(map);
            var ifcIdCopy2 = Axis1.IfcIdCopy(map);
            var ifcIdCopy3 = Axis2.IfcIdCopy(map);
            var ifcIdCopy4 = LocalOrigin.IfcIdCopy(map);
            var ifcIdCopy5 = Axis3.IfcIdCopy(map);
            // The public constructor registers the copy in other, so the unused local item is all
            // the registration needed.
            var item = new IfcCartesianTransformationOperator3D(other, ifcIdCopy, ifcIdCopy2, ifcIdCopy3, ifcIdCopy4, Scale, ifcIdCopy5);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already mapped means already copied. This check prevents duplicates and ends
            // recursion on shared references.
            if (map.ContainsKey(IfcId))
            {
                return;
            }
            var ifcIdSpawn = Axis1.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var ifcIdSpawn2 = Axis2.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var ifcIdSpawn3 = LocalOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Axis3 is spawned like the other references. An unset Axis3 is expected to pass
            // through unchanged.
            var ifcIdSpawn4 = Axis3.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hashCode = ComputeContentHash(ifcIdSpawn, ifcIdSpawn2, ifcIdSpawn3, Scale, ifcIdSpawn4);
            var ids = target.ExistingIfcId(new IfcCartesianTransformationOperator3D(null, IfcId.Null, ifcIdSpawn, ifcIdSpawn2, ifcIdSpawn3, Scale, ifcIdSpawn4, hashCode));
            if (ids != null)
            {
                // A matching content hash only picks out candidates. The first candidate in
                // ascending id order that also passes DeepEquals is reused.
                foreach (var id in ids.OrderBy(x => x.Id))
                {
                    var item = (IfcCartesianTransformationOperator3D)target.GetObject(id);
                    if (DeepEquals(thisAddOns, item, targetAddOns, false)) { map.Add(IfcId, id); return; }
                }
            }
            var item2 = new IfcCartesianTransformationOperator3D(target, new IfcId(target.MaxIfcId() + 1),ifcIdSpawn, ifcIdSpawn2, ifcIdSpawn3, Scale, ifcIdSpawn4, hashCode);
            item2.AddToDatabase();
            // Mapping before spawning add-ons lets add-ons that point back at this entity resolve
            // to the new copy.
            map.Add(IfcId, item2.IfcId);
            // thisAddOns is dereferenced without a null check here, unlike in DeepHash and
            // DeepEquals.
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
            if (!(item is IfcCartesianTransformationOperator3D that))
            {
                return false;
            }
            // This class is not sealed, so the `is` check alone would accept subclasses. The
            // ClassId test keeps a subclass instance from counting as equal to a plain 3D
            // operator.
            if (!(IfcClassId.IfcCartesianTransformationOperator3D==that.ClassId()))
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
            if (!(Axis3==that.Axis3))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reordering these Add calls changes every stored hash, and ExistingIfcId would then miss
        /// existing equal entities.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, axis1_1);
            ImportIO.Add(crc, axis2_2);
            ImportIO.Add(crc, localOrigin_3);
            ImportIO.Add(crc, scale_4);
            ImportIO.Add(crc, axis3_5);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Axis1, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Axis2, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LocalOrigin, addOns);
            ImportIO.Add(crc, Scale);
            // Axis3 is hashed by the content it points to, like the other axes. Scale is a number
            // and is hashed directly.
            ImportDeepComparison.AddDeepHash(crc, Database, Axis3, addOns);
            List<IfcId> idList = null;
            bool flag=addOns != null && addOns.TryGetValue(IfcId, out idList);
            // A null add-on map or a missing entry is hashed as a null list, which matches how
            // DeepEquals treats it.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, flag ? idList : null, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcCartesianTransformationOperator3D typed))
            {
                return false;
            }

            // The exact class test stops a subclass instance, such as a non-uniform 3D operator,
            // from deep-comparing equal to this base type.
            if (!(IfcClassId.IfcCartesianTransformationOperator3D==typed.ClassId()))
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

            if (!(ImportDeepComparison.DeepEquals(Database, Axis3, thisAddOns, typed.Database, typed.Axis3, itemAddOns)))
            {
                return false;
            }

            List<IfcId> thisAddOnList = null;
            bool flag=thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnList);
            List<IfcId> itemAddOnList = null;
            bool flag2=itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out itemAddOnList);
            // Add-ons are compared as sets, and an absent entry on either side is passed as null
            // so equality stays consistent with DeepHash.
            if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, flag ? thisAddOnList : null, thisAddOns, typed.Database, flag2 ? itemAddOnList : null, itemAddOns, true)))
            {
                return false;
            }
            return true;
        }
    }
}
