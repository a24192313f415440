/*
 * Represents a half-space solid that also carries a reference to an enclosing bounding box, stored
 * as one record in an IfcDatabase. Instances are created in three ways. The public constructor,
 * used by the text reader and by copying, registers the instance at once. Spawn reuses a record
 * with equal content, or registers a new one under the next free id.
 * TryBoxedHalfSpaceFromIfcString builds one from attribute strings that have already been split. A
 * CRC32 content hash over the three attributes is computed before the base constructor runs, and
 * Spawn uses it to find duplicates; the other members serialise the record, list its references,
 * and compare or hash it either shallowly or by following references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4x3Add2
{
    // TYPE IfcBoxedHalfSpace = IfcHalfSpaceSolid;
    //   Enclosure : IfcBoundingBox;
    // END_ENTITY;
    public sealed class IfcBoxedHalfSpace : IfcHalfSpaceSolid
    {
        /// <summary>
        /// Reference to another record in the same database; ReferencedIfcIds reports it only when
        /// it holds a non-null value.
        /// </summary>
        public readonly Entry<IfcId> Enclosure; // IfcBoundingBox

        public override IfcClassId ClassId() { return IfcClassId.IfcBoxedHalfSpace;  }

        /// <summary>
        /// Public path: hashes the attributes, delegates to the private constructor and then
        /// registers the instance, so every object built here is already in database when the
        /// constructor returns.
        /// </summary>
        public IfcBoxedHalfSpace(IfcDatabase database, IfcId id,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> enclosure_3)
            : this(database, id,
            baseSurface_1,
            agreementFlag_2,
            enclosure_3,
            ComputeContentHash(baseSurface_1,
            agreementFlag_2,
            enclosure_3)
            )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds without registering; Spawn uses this to make a throwaway probe with a null
        /// database and IfcId.Null for the duplicate lookup.
        /// </summary>
        private IfcBoxedHalfSpace(IfcDatabase database, IfcId id,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> enclosure_3,
            uint contentHash
            ) : base(database, id,
            baseSurface_1,
            agreementFlag_2,
            contentHash)
        {
            Enclosure = enclosure_3;
        }

        public static IfcBoxedHalfSpace Spawn(
            IfcDatabase db,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> enclosure_3
            )
        {
            var contentHash = ComputeContentHash(
                baseSurface_1,
                agreementFlag_2,
                enclosure_3
                );

            // The lookup is by content: the probe carries the same attributes and hash as the
            // object that would otherwise be created.
            var existing = db.ExistingIfcId(new IfcBoxedHalfSpace(null, IfcId.Null,
                baseSurface_1,
                agreementFlag_2,
                enclosure_3,
            contentHash));

            if (existing != null)
            {
                // If several records match, the one with the smallest id is returned; for example,
                // matches 12 and 7 give record 7.
                return (IfcBoxedHalfSpace)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            // New ids are one past the current maximum, so a maximum of 40 gives 41. The private
            // constructor is used here so that registration happens exactly once, in the next
            // step.
            var str = new IfcBoxedHalfSpace(db, new IfcId(db.MaxIfcId() + 1),
                baseSurface_1,
                agreementFlag_2,
                enclosure_3,
            contentHash);

            str.AddToDatabase();

            return str;
        }

        public static (bool success, IfcBase instantiatedClass) TryBoxedHalfSpaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var success = true;
            Entry<IfcId> baseSurface_1;
            {
                // A missing position is read as "$", the STEP unset marker, so a list of only two
                // strings parses Enclosure from "$" instead of failing on an out-of-range index.
                var str = 0 < data.Count ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(str, out baseSurface_1))
                {
                    // A parse failure is reported and replaced by a Null entry, and the remaining
                    // attributes are still parsed, so one call reports every bad attribute.
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoxedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    baseSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<bool> agreementFlag_2;
            {
                var str = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(str, out agreementFlag_2))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoxedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + str);
                    agreementFlag_2 = new Entry<bool>(DataEntry.Null, false);
                }
            }

            Entry<IfcId> enclosure_3;
            {
                var str = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(str, out enclosure_3))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoxedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    enclosure_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }


            // The instance is built and registered even when success is false, so callers must
            // check the flag rather than the returned object.
            IfcBase instance = new IfcBoxedHalfSpace(database, id,
                baseSurface_1,
                agreementFlag_2,
                enclosure_3
                );

            return (success, instance);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(ImportIO.ToIfcString(IfcId));
            sb.Append("= IFCBOXEDHALFSPACE(");
            sb.Append(ImportIO.ToIfcString(BaseSurface));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(AgreementFlag));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(Enclosure));
            sb.Append(");");
            return sb.ToString();
        }

        #region overrides
        /// <summary>
        /// Base references come first, then Enclosure; AgreementFlag is a plain bool and adds
        /// nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            {
                if (Enclosure.Data == DataEntry.Value)
                {
                    var r = Enclosure.Value;
                    if (!r.IsNull)
                    {
                        yield return Enclosure.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Copies into other, with the record's own id and each reference translated through map;
        /// AgreementFlag is copied as is. The public constructor registers the copy in other, so
        /// nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);

            var new_baseSurface_1 = this.BaseSurface.IfcIdCopy(map);

            var new_enclosure_3 = this.Enclosure.IfcIdCopy(map);

            new IfcBoxedHalfSpace(other, newId,
                new_baseSurface_1,
                AgreementFlag,
                new_enclosure_3
                );
        }
        #endregion

        #region samenesses
        /// <summary>
        /// No identity attributes exist here beyond the content, so data equality is the same as
        /// content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcBoxedHalfSpace obj
            && BaseSurface == obj.BaseSurface
            && AgreementFlag == obj.AgreementFlag
            && Enclosure == obj.Enclosure
            ;
        }
        #endregion

        #region hashes
        /// <summary>
        /// The attribute order must stay the same for every caller, or equal records would hash
        /// differently and Spawn would stop finding duplicates. Database and id are left out, so
        /// equal content on different records gives equal hashes.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> enclosure_3
                )
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, baseSurface_1);
            ImportIO.Add(crc, agreementFlag_2);
            ImportIO.Add(crc, enclosure_3);
            return crc.Inverse;
        }
        #endregion

        #region deepcompare
        /// <summary>
        /// This entity attaches to no other record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows references through Database, so records pointing
        /// to different but equivalent targets hash alike. The add-ons stored under this record's
        /// id in addOns are then mixed in as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, BaseSurface, addOns);
            ImportIO.Add(crc, AgreementFlag);
            ImportDeepComparison.AddDeepHash(crc, Database, Enclosure, addOns);
            var _t = default(List<IfcId>);
            var _thisaddons = addOns != null && addOns.TryGetValue(this.IfcId, out _t) ? _t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, _thisaddons, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the type, then each attribute in declaration order, stopping at the first
        /// difference. Finally it compares the add-on sets of both records, each looked up by its
        /// own id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcBoxedHalfSpace t)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseSurface, thisAddOns, t.Database, t.BaseSurface, itemAddOns)) return false;
            if (AgreementFlag != t.AgreementFlag) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Enclosure, thisAddOns, t.Database, t.Enclosure, itemAddOns)) return false;
            var _t = default(List<IfcId>);
            var _thisaddons = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out _t) ? _t : null;
            _t = default;
            var _taddons = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out _t) ? _t : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisaddons, thisAddOns, t.Database, _taddons, itemAddOns, true);
        }
        #endregion
    }

}
