/*
 * Holds a temperature load with three numeric attributes, DeltaT_Constant, DeltaT_Y and DeltaT_Z,
 * beside the inherited Name reference. It follows the same scheme as
 * IfcStructuralLoadSingleForceWarping. The constructor chain computes a CRC32 content hash over
 * the four attributes. Spawn reuses a stored entity with equal content or appends a new one at the
 * next id. The parser fills unreadable attributes with Null entries and clears its flag. The
 * comparison and hash methods visit the attributes in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Guid = Obtevia.QGuid;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcStructuralLoadTemperature
      : IfcStructuralLoadStatic
    {
        /// <summary>
        /// The three numbers follow Name in attribute order, and every method below handles them in
        /// this same sequence.
        /// </summary>
        public readonly Entry<double> DeltaT_Constant;
        public readonly Entry<double> DeltaT_Y;
        public readonly Entry<double> DeltaT_Z;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadTemperature;
        }
        /// <summary>
        /// Computes the hash, chains to the private constructor, and then registers the entity. The
        /// parser and AddCopyTo use it with an id they already hold.
        /// </summary>
        public IfcStructuralLoadTemperature(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> deltaT_Constant_2, Entry<double> deltaT_Y_3, Entry<double> deltaT_Z_4)
          : this(database, id, name_1, deltaT_Constant_2, deltaT_Y_3, deltaT_Z_4,
            ComputeContentHash(name_1, deltaT_Constant_2, deltaT_Y_3, deltaT_Z_4)
            )
        {
            AddToDatabase();
        }
        /// <summary>
        /// Sets the fields without registering. Spawn needs this for its probe, which has no
        /// database, and for the new entity, which it registers explicitly.
        /// </summary>
        IfcStructuralLoadTemperature(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> deltaT_Constant_2, Entry<double> deltaT_Y_3, Entry<double> deltaT_Z_4, uint contentHash)
          : base(database, id, name_1, contentHash)
        {
            DeltaT_Constant = deltaT_Constant_2;
            DeltaT_Y = deltaT_Y_3;
            DeltaT_Z = deltaT_Z_4;
        }
        public static IfcStructuralLoadTemperature Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> deltaT_Constant_2, Entry<double> deltaT_Y_3, Entry<double> deltaT_Z_4)
        {
              uint contentHash = ComputeContentHash(name_1, deltaT_Constant_2, deltaT_Y_3, deltaT_Z_4);
              // The probe carries IfcId.Null and a null database. It is only compared with stored
              // entities, and a null match means none has equal content.
              var match = db.ExistingIfcId(new IfcStructuralLoadTemperature(null, IfcId.Null, name_1, deltaT_Constant_2, deltaT_Y_3, deltaT_Z_4, contentHash));
              if (match != null)
              {
                  // When several entities match, the smallest id is returned.
                  return (IfcStructuralLoadTemperature)db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
              }
              // For example, MaxIfcId returning 7 gives the new entity id 8.
              var result = new IfcStructuralLoadTemperature(db, new IfcId(db.MaxIfcId() + 1), name_1, deltaT_Constant_2, deltaT_Y_3, deltaT_Z_4, contentHash);
              result.AddToDatabase();
              return result;
        }
        /// <summary>
        /// Reads four positional strings; a missing position counts as "$". Each failed parse logs
        /// an error and clears the flag, and a Null entry stands in for the value. The entity is
        /// registered even on failure.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadTemperatureFromIfcString(IfcDatabase database, IfcId id, Guid c, List<string> data)
        {
            string s;
            bool result = true;
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> valueName_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + s);
                valueName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueDeltaT_Constant_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueDeltaT_Constant_2 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueDeltaT_Y_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueDeltaT_Y_3 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueDeltaT_Z_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueDeltaT_Z_4 = new Entry<double>(DataEntry.Null, 0);
            }
            var item = new IfcStructuralLoadTemperature(database, id, valueName_1, valueDeltaT_Constant_2, valueDeltaT_Y_3, valueDeltaT_Z_4);
            return (result, item);
        }
        /// <summary>
        /// Emits the attributes in parse order, resolving Name through the database and writing
        /// each number from its Entry.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADTEMPERATURE(" + ImportIO.SelectToIfcString(Name, Database)+ ","
            + ImportIO.ToIfcString(DeltaT_Constant)+ ","
            + ImportIO.ToIfcString(DeltaT_Y)+ ","
            + ImportIO.ToIfcString(DeltaT_Z)+ ");";
        }
        /// <summary>
        /// Only base references are yielded; the temperature values are numbers.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            yield break;
        }
        /// <summary>
        /// Maps the id and Name through map and keeps the three numbers. The public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var item = new IfcStructuralLoadTemperature(other, id, name_1, DeltaT_Constant, DeltaT_Y, DeltaT_Z);
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Name is compared as an Entry, not by its target's content, followed by the three numbers
        /// in order.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcStructuralLoadTemperature rightItem))
            {
                return false;
            }
            if(Name != rightItem.Name)
            {
                return false;
            }
            if(DeltaT_Constant != rightItem.DeltaT_Constant)
            {
                return false;
            }
            if(DeltaT_Y != rightItem.DeltaT_Y)
            {
                return false;
            }
            if(DeltaT_Z != rightItem.DeltaT_Z)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Hashes Name and the three numbers in order and returns hasher.Inverse. Changing the
        /// order changes every hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> deltaT_Constant_2, Entry<double> deltaT_Y_3, Entry<double> deltaT_Z_4)
        {
            var hasher = new Crc32();
            ImportIO.Add(hasher, name_1);
            ImportIO.Add(hasher, deltaT_Constant_2);
            ImportIO.Add(hasher, deltaT_Y_3);
            ImportIO.Add(hasher, deltaT_Z_4);
            return hasher.Inverse;
        }
        /// <summary>
        /// Empty, so this entity is an add-on to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Name is hashed via AddDeepHash with the database and add-on map; the numbers are hashed
        /// directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
              var hasher = new Crc32();
              hasher.AddDeepHash(Database, Name, addOns);
              ImportIO.Add(hasher, DeltaT_Constant);
              ImportIO.Add(hasher, DeltaT_Y);
              ImportIO.Add(hasher, DeltaT_Z);
              List<IfcId> _ownedElements;
              // A missing dictionary or missing entry gives null. The add-ons are always hashed
              // with callAsAddOn true.
              var ownedElements = (addOns != null && addOns.TryGetValue(IfcId, out _ownedElements)) ? _ownedElements : null;
              hasher.Add(Database.DeepHashExpressSet(ownedElements, addOns, callAsAddOn: true));
              return hasher.Inverse;
        }
        /// <summary>
        /// Name is compared across databases through Database.DeepEquals, then the three numbers.
        /// Each side's add-on list is looked up under its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                  return false;
            }
            if (!(item is IfcStructuralLoadTemperature rightItem))
            {
                  return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, rightItem.Database, rightItem.Name, itemAddOns))
            {
                  return false;
            }
            if (DeltaT_Constant != rightItem.DeltaT_Constant)
            {
                  return false;
            }
            if (DeltaT_Y != rightItem.DeltaT_Y)
            {
                  return false;
            }
            if (DeltaT_Z != rightItem.DeltaT_Z)
            {
                  return false;
            }
            List<IfcId> _thisOwnedElements;
            List<IfcId> _rightOwnedElements;
            var leftOwnedElements = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out _thisOwnedElements)) ? _thisOwnedElements : null;
            var rightOwnedElements = (itemAddOns != null && itemAddOns.TryGetValue(rightItem.IfcId, out _rightOwnedElements)) ? _rightOwnedElements : null;
            return Database.DeepEqualsExpressSet(leftOwnedElements, thisAddOns, rightItem.Database, rightOwnedElements, itemAddOns, callAsAddOn: true);
        }
  }
}
