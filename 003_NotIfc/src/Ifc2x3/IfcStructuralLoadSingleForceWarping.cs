/*
 * Holds a single force load that adds a warping moment to the three force and three moment
 * components it inherits from IfcStructuralLoadSingleForce. An entity can enter a database by
 * parsing attribute strings, by being copied from another database, or through Spawn, which first
 * looks for a stored entity with equal content and reuses it. A CRC32 content hash over all eight
 * attributes is computed in the constructor chain and handed to the base. Parsing, ToString,
 * SameContent, DeepHash and DeepEquals all walk the attributes in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Guid = Obtevia.QGuid;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcStructuralLoadSingleForceWarping
      : IfcStructuralLoadSingleForce
    {
        /// <summary>
        /// The only attribute this class adds, and the eighth in attribute order. It is held as an
        /// Entry whose DataEntry state travels with the number, as the parser's Null fallbacks
        /// show.
        /// </summary>
        public readonly Entry<double> WarpingMoment;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadSingleForceWarping;
        }
        /// <summary>
        /// Derives the content hash from the attributes, chains to the private constructor, and
        /// then registers the entity in the database under the given id. Use it when the id is
        /// already decided, as the parser and AddCopyTo do.
        /// </summary>
        public IfcStructuralLoadSingleForceWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8)
          : this(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8,
            ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8)
            )
        {
            AddToDatabase();
        }
        /// <summary>
        /// Builds the object without registering it. This lets Spawn use it both for a throwaway
        /// probe that has no database and for the final entity, which Spawn registers itself.
        /// Calling the public constructor in either place would register the probe or register the
        /// result twice.
        /// </summary>
        IfcStructuralLoadSingleForceWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8, uint contentHash)
          : base(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash)
        {
            WarpingMoment = warpingMoment_8;
        }
        /// <summary>
        /// Returns an entity with these attributes. It reuses one the database already holds with
        /// equal content, and otherwise creates one at the next free id.
        /// </summary>
        public static IfcStructuralLoadSingleForceWarping Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8)
        {
              uint contentHash = ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8);
              // The probe has a null database and IfcId.Null, and exists only to be compared
              // against stored entities. A null result means nothing matched.
              var match = db.ExistingIfcId(new IfcStructuralLoadSingleForceWarping(null, IfcId.Null, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, contentHash));
              if (match != null)
              {
                  // With several matches the lowest id wins, so repeated calls resolve to the same
                  // entity. For matches with ids 17 and 9, this returns entity 9.
                  return (IfcStructuralLoadSingleForceWarping)db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
              }
              // The new id is one above the database's current maximum; when MaxIfcId returns 41,
              // the entity gets id 42.
              var result = new IfcStructuralLoadSingleForceWarping(db, new IfcId(db.MaxIfcId() + 1), name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, contentHash);
              result.AddToDatabase();
              return result;
        }
        /// <summary>
        /// Parses the eight positional attribute strings in declaration order. When a string cannot
        /// be parsed, the method logs an error, sets the returned flag to false, and substitutes a
        /// Null entry (value 0, or IfcId.Null for Name). The entity is still created and registered
        /// through the public constructor, so the caller receives both the partial entity and the
        /// failure flag.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleForceWarpingFromIfcString(IfcDatabase database, IfcId id, Guid c, List<string> data)
        {
            string s;
            bool result = true;
            // Missing trailing positions are read as "$". With only three strings in data,
            // positions 3 to 7 are treated as if "$" had been written for each.
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> valueName_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + s);
                valueName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueForceX_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueForceX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueForceY_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueForceY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueForceZ_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueForceZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueMomentX_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueMomentX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueMomentY_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueMomentY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueMomentZ_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueMomentZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> valueWarpingMoment_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + s);
                valueWarpingMoment_8 = new Entry<double>(DataEntry.Null, 0);
            }
            var item = new IfcStructuralLoadSingleForceWarping(database, id, valueName_1, valueForceX_2, valueForceY_3, valueForceZ_4, valueMomentX_5, valueMomentY_6, valueMomentZ_7, valueWarpingMoment_8);
            return (result, item);
        }
        /// <summary>
        /// Writes the entity as an attribute line, in the same order the parser reads it. Name is
        /// resolved through SelectToIfcString with the database, while each number is written
        /// directly from its Entry.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADSINGLEFORCEWARPING(" + ImportIO.SelectToIfcString(Name, Database)+ ","
            + ImportIO.ToIfcString(ForceX)+ ","
            + ImportIO.ToIfcString(ForceY)+ ","
            + ImportIO.ToIfcString(ForceZ)+ ","
            + ImportIO.ToIfcString(MomentX)+ ","
            + ImportIO.ToIfcString(MomentY)+ ","
            + ImportIO.ToIfcString(MomentZ)+ ","
            + ImportIO.ToIfcString(WarpingMoment)+ ");";
        }
        /// <summary>
        /// Passes through only the base class references, because the warping moment is a number
        /// and refers to no entity.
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
        /// Copies the entity into another database, translating its own id and the Name reference
        /// through map. The numeric attributes carry over unchanged. The public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var item = new IfcStructuralLoadSingleForceWarping(other, id, name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, WarpingMoment);
        }
        /// <summary>
        /// Data equality is content equality here, because every attribute is already covered by
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares Name by its Entry value, not by the entity it points to, and then each number
        /// in declaration order. The first difference returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcStructuralLoadSingleForceWarping rightItem))
            {
                return false;
            }
            if(Name != rightItem.Name)
            {
                return false;
            }
            if(ForceX != rightItem.ForceX)
            {
                return false;
            }
            if(ForceY != rightItem.ForceY)
            {
                return false;
            }
            if(ForceZ != rightItem.ForceZ)
            {
                return false;
            }
            if(MomentX != rightItem.MomentX)
            {
                return false;
            }
            if(MomentY != rightItem.MomentY)
            {
                return false;
            }
            if(MomentZ != rightItem.MomentZ)
            {
                return false;
            }
            if(WarpingMoment != rightItem.WarpingMoment)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Feeds the eight attributes into a CRC32 in declaration order and returns hasher.Inverse.
        /// Reordering these calls changes every hash. Spawn's probe and the constructors share this
        /// function, so their hashes agree.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8)
        {
            var hasher = new Crc32();
            ImportIO.Add(hasher, name_1);
            ImportIO.Add(hasher, forceX_2);
            ImportIO.Add(hasher, forceY_3);
            ImportIO.Add(hasher, forceZ_4);
            ImportIO.Add(hasher, momentX_5);
            ImportIO.Add(hasher, momentY_6);
            ImportIO.Add(hasher, momentZ_7);
            ImportIO.Add(hasher, warpingMoment_8);
            return hasher.Inverse;
        }
        /// <summary>
        /// Yields an empty sequence, so this entity names nothing that it is an add-on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, this passes Name to AddDeepHash together with the database
        /// and the add-on map, instead of hashing the raw Entry. The numbers are hashed directly in
        /// attribute order.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
              var hasher = new Crc32();
              hasher.AddDeepHash(Database, Name, addOns);
              ImportIO.Add(hasher, ForceX);
              ImportIO.Add(hasher, ForceY);
              ImportIO.Add(hasher, ForceZ);
              ImportIO.Add(hasher, MomentX);
              ImportIO.Add(hasher, MomentY);
              ImportIO.Add(hasher, MomentZ);
              ImportIO.Add(hasher, WarpingMoment);
              List<IfcId> _ownedElements;
              // Add-ons are looked up under this entity's own id. With no dictionary, or no entry
              // for the id, DeepHashExpressSet receives null. The add-ons are always hashed with
              // callAsAddOn set to true, whatever this call was given.
              var ownedElements = (addOns != null && addOns.TryGetValue(IfcId, out _ownedElements)) ? _ownedElements : null;
              hasher.Add(Database.DeepHashExpressSet(ownedElements, addOns, callAsAddOn: true));
              return hasher.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash. Name is compared across the two databases through Database.DeepEquals
        /// and the numbers by Entry inequality. Finally, each side's add-on list, fetched under
        /// that side's own id (or null when absent), goes to DeepEqualsExpressSet.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                  return false;
            }
            if (!(item is IfcStructuralLoadSingleForceWarping rightItem))
            {
                  return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, rightItem.Database, rightItem.Name, itemAddOns))
            {
                  return false;
            }
            if (ForceX != rightItem.ForceX)
            {
                  return false;
            }
            if (ForceY != rightItem.ForceY)
            {
                  return false;
            }
            if (ForceZ != rightItem.ForceZ)
            {
                  return false;
            }
            if (MomentX != rightItem.MomentX)
            {
                  return false;
            }
            if (MomentY != rightItem.MomentY)
            {
                  return false;
            }
            if (MomentZ != rightItem.MomentZ)
            {
                  return false;
            }
            if (WarpingMoment != rightItem.WarpingMoment)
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
