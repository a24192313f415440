/*
 * Models an IFC complex property template. It extends a property template, which carries a
 * GlobalId and an OwnerHistory, with a usage name, a template-type enum and a set of nested
 * template ids. Spawn refuses a GlobalId the database already knows and, unlike
 * IfcComplexProperty.Spawn, does no content-based reuse. SpawnDeepCopyTo remaps references into a
 * target, keeps the GlobalId unless the target already uses it, and reuses a deep-equal existing
 * template before creating a new one. The content hash, SameContent and DeepEquals all leave out
 * GlobalId and OwnerHistory; only SameData includes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcComplexPropertyTemplate : IfcPropertyTemplate
    {
        /// <summary>
        /// Hashed and compared like the inherited Name and Description, and reported by
        /// ReferencedIfcIds when it holds a non-null id.
        /// </summary>
        public readonly Entry<IfcId> UsageName;
        /// <summary>
        /// An enum entry, so it is never remapped through id maps. Copies carry it over unchanged,
        /// and hashing uses its Data byte plus its value byte.
        /// </summary>
        public readonly Entry<IfcComplexPropertyTemplateTypeEnum> TemplateType;
        /// <summary>
        /// A collection of ids, hashed and compared through the ExpressSet helpers. A parse failure
        /// stores an empty collection.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> HasPropertyTemplates;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcComplexPropertyTemplate;
        }

        /// <summary>
        /// Computes the content hash and registers the object in the given database. Spawn, the
        /// parser and AddCopyTo all depend on this registration.
        /// </summary>
        public IfcComplexPropertyTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7, ComputeContentHash(name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// Builds without registering. It serves detached probes and the SpawnDeepCopyTo path,
        /// which calls AddToDatabase itself.
        /// </summary>
        private IfcComplexPropertyTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {

            UsageName = usageName_5;

            TemplateType = templateType_6;

            HasPropertyTemplates = hasPropertyTemplates_7;

        }

        /// <summary>
        /// Throws if the database already maps globalId_1 to an id. Otherwise the new object takes
        /// id MaxIfcId()+1, for example #41 when the maximum is 40.
        /// </summary>
        public static IfcComplexPropertyTemplate Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
        {
            IfcId? possibleId = db.GetIfcIdForGuid(globalId_1);
            if (possibleId != null)
            {
                throw new Exception("IfcComplexPropertyTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcComplexPropertyTemplate(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7);
        }

        /// <summary>
        /// The GlobalId arrives as a parameter, so data[0] is never read here and parsing starts at
        /// index 1. Missing trailing positions are read as "$". Each failed field logs a warning
        /// and falls back to a null entry, and the object is still built and registered.
        /// </summary>
        public static (bool Success, IfcBase Result) TryComplexPropertyTemplateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string q;
            bool success = true;

            q = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(q, out ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexPropertyTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(q, out name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexPropertyTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(q, out description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexPropertyTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> usageName_5;
            if (!ImportIO.TryFromIfcString(q, out usageName_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexPropertyTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + q);
                usageName_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            q = data.Count > 5 ? data[5] : "$";
            Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6;
            if (!ImportIO.TryFromIfcString(q, out templateType_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexPropertyTemplate " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcComplexPropertyTemplateTypeEnum> from " + q);
                // The enum fallback pairs a Null entry with the enum's NULL member.
                templateType_6 = new Entry<IfcComplexPropertyTemplateTypeEnum>(DataEntry.Null, IfcComplexPropertyTemplateTypeEnum.NULL);
            }
            q = data.Count > 6 ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7;
            if (!ImportIO.TryFromIfcString(q, out hasPropertyTemplates_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcComplexPropertyTemplate " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + q);
                hasPropertyTemplates_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (success, new IfcComplexPropertyTemplate(database, id, globalId_1, ownerHistory_2, name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7));
        }

        public override string ToString()
        {
            // Emits "#id= IFCCOMPLEXPROPERTYTEMPLATE(...);" with the fields in STEP order:
            // GlobalId, OwnerHistory, Name, Description, UsageName, TemplateType,
            // HasPropertyTemplates.
            return IfcId.ToIfcString() + "= IFCCOMPLEXPROPERTYTEMPLATE(" +
               "" + GlobalId.ToIfcString() + "," +
              "" + OwnerHistory.ToIfcString() + "," +
              "" + Name.SelectToIfcString(Database) + "," +
              "" + Description.SelectToIfcString(Database) + "," +
              "" + UsageName.SelectToIfcString(Database) + "," +
              "" + TemplateType.ToIfcString() + "," +
              "" + HasPropertyTemplates.ToIfcString() + ");";
        }

        /// <summary>
        /// Yields the base class ids first, then a non-null UsageName, then each non-null id in
        /// HasPropertyTemplates.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {

            foreach (var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
            if (UsageName.Data == DataEntry.Value)
            {
                if (!UsageName.Value.IsNull)
                {
                    yield return UsageName.Value;
                }
            }
            if (HasPropertyTemplates.Data == DataEntry.Value)
            {
                if (HasPropertyTemplates.Value != null)
                {
                    foreach (var x in HasPropertyTemplates.Value.Where(id => !id.IsNull))
                    {
                        yield return x;
                    }
                }
            }
        }

        /// <summary>
        /// Only id-bearing fields go through map. GlobalId and TemplateType are passed as they are,
        /// so the copy keeps the source guid.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.IfcIdCopy(map);

            Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);

            Entry<IfcId> newName_3 = Name.IfcIdCopy(map);

            Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);

            Entry<IfcId> newUsageName_5 = UsageName.IfcIdCopy(map);

            Entry<ReadOnlyCollection<IfcId>> newHasPropertyTemplates_7 = HasPropertyTemplates.IfcIdCopy(map);

            new IfcComplexPropertyTemplate(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newUsageName_5, TemplateType, newHasPropertyTemplates_7);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            { //first SpawnDeepCopyTo

                Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newName_3 = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newDescription_4 = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newUsageName_5 = UsageName.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> newHasPropertyTemplates_7 = HasPropertyTemplates.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);

                // The source guid is kept when the target does not know it yet; otherwise a fresh
                // guid is generated, so the new object never collides with an existing guid.
                QGuid newGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                // The hash leaves out the guid and owner history. A probe built with a new guid
                // can therefore still match an existing template with the same content.
                uint contentHash = IfcComplexPropertyTemplate.ComputeContentHash(newName_3, newDescription_4, newUsageName_5, TemplateType, newHasPropertyTemplates_7);
                var myFinds = target.ExistingIfcId(new IfcComplexPropertyTemplate(null, IfcId.Null, newGuid, newOwnerHistory_2, newName_3, newDescription_4, newUsageName_5, TemplateType, newHasPropertyTemplates_7, contentHash));
                if (myFinds != null)
                {
                    // Candidates are tried in ascending Id order. The first deep-equal one is
                    // mapped and reused regardless of its GlobalId or OwnerHistory.
                    foreach (IfcId id in myFinds.OrderBy(x => x.Id))
                    {
                        IfcComplexPropertyTemplate existing = (IfcComplexPropertyTemplate)target.GetObject(id);
                        if (this.DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }
                IfcComplexPropertyTemplate newComplexPropertyTemplate = new IfcComplexPropertyTemplate(target, new IfcId(target.MaxIfcId() + 1), newGuid, newOwnerHistory_2, newName_3, newDescription_4, newUsageName_5, TemplateType, newHasPropertyTemplates_7, contentHash);
                newComplexPropertyTemplate.AddToDatabase();
                // The mapping is stored before add-ons are spawned, so those calls can find the
                // new id through map.
                map.Add(this.IfcId, newComplexPropertyTemplate.IfcId);
                //spawn add-on copies (if any).
                List<IfcId> ids;
                if (thisAddOns.TryGetValue(this.IfcId, out ids))
                {
                    if (ids != null)
                    {
                        foreach (IfcBase x in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newComplexPropertyTemplate.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing: this class is never an add-on, since AddOnTo returns an empty sequence.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        /// <summary>
        /// Identity-aware equality: GlobalId and OwnerHistory must match exactly before the content
        /// fields are compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            var other = item as IfcComplexPropertyTemplate;
            if (other == null)
            {
                return false;
            }
            return GlobalId == other.GlobalId &&
                OwnerHistory == other.OwnerHistory &&
                SameContent(other);
        }

        /// <summary>
        /// Ignores GlobalId and OwnerHistory, so two templates with different guids but equal
        /// fields count as the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            var other = item as IfcComplexPropertyTemplate;
            if (other == null)
            {
                return false;
            }
            return Name == other.Name &&
                Description == other.Description &&
                UsageName == other.UsageName &&
                TemplateType == other.TemplateType &&
                HasPropertyTemplates.ContentEqualsExpressSet(other.HasPropertyTemplates);
        }
        /// <summary>
        /// The enum is hashed as its Data byte, plus its value byte only when Data is Value. Unset
        /// entries therefore hash the same regardless of the value they hold. Field order must stay
        /// fixed for the probes in SpawnDeepCopyTo to produce the same hash for the same content.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(usageName_5);
            crc.Add((byte)templateType_6.Data);
            if (templateType_6.Data == DataEntry.Value)
            {
                crc.Add((byte)templateType_6.Value);
            }
            crc.AddExpressSet(hasPropertyTemplates_7);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows referenced objects through the database instead of hashing raw ids, then adds
        /// the enum bytes and the add-on hash. GlobalId and OwnerHistory are not included.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, UsageName, addOns);
            crc.Add((byte)TemplateType.Data);
            if (TemplateType.Data == DataEntry.Value)
            {
                crc.Add((byte)TemplateType.Value);
            }
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertyTemplates, addOns);
            List<IfcId> ao = (addOns != null && addOns.TryGetValue(this.IfcId, out ao)) ? ao : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ao, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares the content fields in order and returns at the first difference. TemplateType
        /// is compared with == because it holds no reference. GlobalId and OwnerHistory are never
        /// compared, and add-on lists are checked last, each resolved in its own database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var other = item as IfcComplexPropertyTemplate;
            if (other == null)
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, UsageName, thisAddOns, other.Database, other.UsageName, itemAddOns))
            {
                return false;
            }
            if (TemplateType != other.TemplateType)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertyTemplates, thisAddOns, other.Database, other.HasPropertyTemplates, itemAddOns))
            {
                return false;
            }
            List<IfcId> thisAo = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisAo)) ? thisAo : null;
            List<IfcId> otherAo = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherAo)) ? otherAo : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAo, thisAddOns, other.Database, otherAo, itemAddOns, true);
        }
    }
}
