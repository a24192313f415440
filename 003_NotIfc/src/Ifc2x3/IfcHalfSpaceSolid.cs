/*
 * Models a half-space solid as a reference to a base surface plus an agreement flag, and creates,
 * parses, prints, copies, compares and hashes it inside an IfcDatabase. The two field values feed
 * a CRC32 content hash that is computed before the base constructor runs and is handed to it, so
 * items with equal fields carry equal hashes. Spawn returns an existing equal item if the database
 * reports one, while the public constructor, the parser and AddCopyTo each register a new item.
 * DeepHash and DeepEquals pass the base surface reference to the database and also take in the
 * item's add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IIfcBooleanOperand
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHalfSpaceSolid;
        }

        /// <summary>
        /// The only field holding an id of another item: ReferencedIfcIds reports it and AddCopyTo
        /// remaps it, while AgreementFlag is copied unchanged.
        /// </summary>
        public readonly Entry<IfcId> BaseSurface;
        public readonly Entry<bool> AgreementFlag;


        /// <summary>
        /// Computes the content hash from the two fields, chains to the protected constructor to
        /// assign them, and only then calls AddToDatabase, so the registered item is fully set.
        /// </summary>
        public IfcHalfSpaceSolid(
           IfcDatabase database, // demanded by IfcBase
            IfcId id,

            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2

        ) : this(

                  database,
                  id,
                  baseSurface_1,
                  agreementFlag_2,
                 ComputeContentHash(baseSurface_1, agreementFlag_2))
        { AddToDatabase(); }

        /// <summary>
        /// Assigns fields without registering, which lets Spawn build a lookup probe with no
        /// database and lets Spawn register a new item itself.
        /// </summary>
        protected IfcHalfSpaceSolid(
            IfcDatabase database, // demanded by IfcBase
            IfcId id,

            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,

            uint contentHash
            ) : base(database, id, contentHash)
        {
            BaseSurface = baseSurface_1;
            AgreementFlag = agreementFlag_2;
            

        }











        public static IfcHalfSpaceSolid Spawn(
            IfcDatabase db,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2
            )
        {
            uint cHash = ComputeContentHash(baseSurface_1, agreementFlag_2);
            // The probe has a null database and IfcId.Null; it is passed only so the database can
            // search for items with the same content and hash.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcHalfSpaceSolid(null, IfcId.Null, baseSurface_1, agreementFlag_2, cHash));
            // When matches are reported, the lowest id among them is returned, so repeated calls
            // with equal fields yield the same item.
            if (existing != null) return (IfcHalfSpaceSolid)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // The new id is one above the current maximum, e.g. a maximum of 41 gives 42.
            IfcHalfSpaceSolid spawned = new IfcHalfSpaceSolid(
                db,
                new IfcId(db.MaxIfcId() + 1),
               baseSurface_1,
               agreementFlag_2,
               cHash
               );
            spawned.AddToDatabase();
            return spawned;
        }

        public static (bool success, IfcBase item) TryHalfSpaceSolidFromIfcString(
          IfcDatabase database,
          IfcId id,
          QGuid c,
          List<string> data
          )
        {
            bool success = true;

            string sData;

            // A missing position is read as "$", the STEP unset token, so a short list does not
            // index out of range.
            sData = 0 < data.Count ? data[0] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcId> baseSurface_1))
            {
                // Failure is recorded but parsing continues; the field falls back to a null entry
                // so an item can still be built.
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHalfSpaceSolid {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                baseSurface_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 1 < data.Count ? data[1] : "$";
            if (!sData.TryFromIfcString(out Entry<bool> agreementFlag_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHalfSpaceSolid {id.ToIfcString()} : Cannot parse Entry<bool> from {sData}");
                agreementFlag_2 = new Entry<bool>(DataEntry.Null, false);
            }

            // Built through the public constructor, so the item is added to the database even when
            // success is false.
            return (success, new IfcHalfSpaceSolid(
                database,
                id,
               baseSurface_1,
               agreementFlag_2
               ));
        }




        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= IFCHALFSPACESOLID(" +
            $"{BaseSurface.ToIfcString()}," +
            $"{AgreementFlag.ToIfcString()}" +
            ");";

        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields nothing when the entry is not a value or holds a null id.
            if (BaseSurface.Data == DataEntry.Value) { if (!BaseSurface.Value.IsNull) yield return BaseSurface.Value; }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCp = IfcId.IfcIdCopy(map);
            Entry<IfcId> baseSurface_1Cp = BaseSurface.IfcIdCopy(map);
            new IfcHalfSpaceSolid(
                other,
                idCp,
                baseSurface_1Cp,
                AgreementFlag
                );
        }
        /// <summary>
        /// The type has no global id or owner history, so data equality and content equality
        /// coincide.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcHalfSpaceSolid castItem = item as IfcHalfSpaceSolid;
            if (castItem == null) return false;

            // The cast also accepts subclasses; this check rejects any whose ClassId is not
            // IfcHalfSpaceSolid.
            if (IfcClassId.IfcHalfSpaceSolid != castItem.ClassId()) return false;
            if (BaseSurface != castItem.BaseSurface) return false;
            if (AgreementFlag != castItem.AgreementFlag) return false;
            return true;
        }
        private static uint ComputeContentHash(
           Entry<IfcId> baseSurface_1,
           Entry<bool> agreementFlag_2
           )
        {
            // The order of the Add calls fixes the hash value, so reordering them changes the hash
            // of every item.
            Crc32 crc32 = new Crc32();
            crc32.Add(baseSurface_1);
            crc32.Add(agreementFlag_2);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }



        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();

            hash.AddDeepHash(Database, BaseSurface, addOns);
            hash.Add(AgreementFlag);

            // Add-ons stored under this item's id are hashed as a set and folded in last; a null
            // dictionary or a missing key passes null.
            List<IfcId> myAddons = addOns != null ? addOns.TryGetValue(IfcId, out var list) ? list : null : null;
            hash.Add(Database.DeepHashExpressSet(myAddons, addOns, true));

            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcHalfSpaceSolid castItem = item as IfcHalfSpaceSolid;
            if (castItem == null) return false;

            if (IfcClassId.IfcHalfSpaceSolid != castItem.ClassId()) return false;

            if (!Database.DeepEquals(BaseSurface, thisAddOns, castItem.Database, castItem.BaseSurface, itemAddOns)) return false;
            if (AgreementFlag != castItem.AgreementFlag) return false;



            // Both items' add-on lists are compared last, each looked up by its own item's id.
            List<IfcId> myAddons = thisAddOns != null ? thisAddOns.TryGetValue(IfcId, out var list) ? list : null : null;
            List<IfcId> otherAddons = itemAddOns != null ? itemAddOns.TryGetValue(castItem.IfcId, out var otherList) ? otherList : null : null;
            return Database.DeepEqualsExpressSet(myAddons, thisAddOns, castItem.Database, otherAddons, itemAddOns, true);
        }

    }
}
