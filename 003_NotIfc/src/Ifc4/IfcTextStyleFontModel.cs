/*
 * Models a font model entity with a name, an ordered list of family references and four further
 * references, and manages it inside an IfcDatabase. Objects come from three paths: parsing
 * positional argument strings, Spawn, which reuses a stored entity whose content hash matches, and
 * SpawnDeepCopyTo, which copies the entity and its reference graph into another database and
 * records each source-to-target id in a map. Every path hashes the same six fields with
 * ComputeContentHash, so the probes passed to ExistingIfcId can match stored entities.
 * SameContent, DeepHash and DeepEquals decide equality at shallow and at graph depth, and ToString
 * emits the fields in parsing order.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
#pragma warning disable RCS1123 // Add parentheses when necessary.
#pragma warning disable RCS1138 // Add summary to documentation comment.
#nullable disable
namespace NotIfc.Ifc4
{
    public sealed class IfcTextStyleFontModel : IfcPreDefinedTextFont
    {
        /// <summary>
        /// An ordered list of references. SameContent compares it with ContentEquals instead of ==,
        /// and every non-null id in it counts as a reference.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> FontFamily;

        public readonly Entry<IfcId> FontStyle;

        public readonly Entry<IfcId> FontVariant;

        public readonly Entry<IfcId> FontWeight;

        /// <summary>
        /// The only field here that is parsed as a select, which needs the database.
        /// </summary>
        public readonly Entry<IfcId> FontSize;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTextStyleFontModel;
        }

        /// <summary>
        /// The content hash is computed from the arguments before the private constructor runs, and
        /// AddToDatabase then registers the object, so every instance built through this
        /// constructor is stored in database.
        /// </summary>
        public IfcTextStyleFontModel(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
            : this(database, id, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, ComputeContentHash(name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering them. Spawn and SpawnDeepCopyTo use it with a null
        /// database and IfcId.Null as a throwaway probe for ExistingIfcId, and with a real database
        /// just before calling AddToDatabase themselves.
        /// </summary>
        private IfcTextStyleFontModel(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6, uint contentHash)
            : base(database, id, name_1, contentHash)
        {
            FontFamily = fontFamily_2;
            FontStyle = fontStyle_3;
            FontVariant = fontVariant_4;
            FontWeight = fontWeight_5;
            FontSize = fontSize_6;
        }

        /// <summary>
        /// When ExistingIfcId reports candidates for the probe, returns the stored one with the
        /// smallest id, so candidates 9 and 4 give 4, instead of adding a duplicate. Otherwise the
        /// new object gets MaxIfcId() + 1, so a highest id of 100 gives 101.
        /// </summary>
        public static IfcTextStyleFontModel Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
        {
            uint contentHash = ComputeContentHash(name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6);
            IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcTextStyleFontModel(null, IfcId.Null, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, contentHash));
            if (enumerable != null)
            {
                return (IfcTextStyleFontModel)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
            }
            IfcTextStyleFontModel ifcEntity = new IfcTextStyleFontModel(db, new IfcId(db.MaxIfcId() + 1), name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, contentHash);
            ifcEntity.AddToDatabase();
            return ifcEntity;
        }

        /// <summary>
        /// Reads index 0 as Name, 1 as FontFamily, 2 as FontStyle, 3 as FontVariant, 4 as
        /// FontWeight and 5 as FontSize, and reads a missing index as "$". Each failing field is
        /// reported through Messages.Handle, replaced by a null entry and clears the returned flag,
        /// while the remaining fields are still parsed, so an object is always produced.
        /// </summary>
        public static (bool, IfcBase) TryTextStyleFontModelFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool item = true;
            string toParse = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> name_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyleFontModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<ReadOnlyCollection<IfcId>> fontFamily_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyleFontModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + toParse);
                // A family list that fails to parse becomes a null entry wrapping
                // ImportIO.EmptyIfcIdCollection rather than a null collection.
                fontFamily_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            toParse = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> fontStyle_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyleFontModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                fontStyle_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> fontVariant_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyleFontModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                fontVariant_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> fontWeight_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyleFontModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                fontWeight_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 5 < data.Count ? data[5] : "$";
            // FontSize goes through the select parser with the database, unlike the other fields.
            if (!ImportIO.TrySelectFromIfcString(toParse, database, out Entry<IfcId> fontSize_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyleFontModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + toParse);
                fontSize_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor registers the object under id even when the flag reports a
            // parse failure.
            return (item, new IfcTextStyleFontModel(database, id, name_, fontFamily_, fontStyle_, fontVariant_, fontWeight_, fontSize_));
        }

        /// <summary>
        /// Every field, including the family list, is written through SelectToIfcString with
        /// Database, in the same order the parser reads them.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCTEXTSTYLEFONTMODEL(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(FontFamily, Database) + "," + ImportIO.SelectToIfcString(FontStyle, Database) + "," + ImportIO.SelectToIfcString(FontVariant, Database) + "," + ImportIO.SelectToIfcString(FontWeight, Database) + "," + ImportIO.SelectToIfcString(FontSize, Database) + ");";
        }

        /// <summary>
        /// Yields the base class references, then the family ids in list order, then FontStyle,
        /// FontVariant, FontWeight and FontSize. Single fields count only when Data is
        /// DataEntry.Value and the id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            // The family list is read only when it has a value and the collection itself is not
            // null, and null ids inside it are dropped, so a list holding A, a null id and B
            // yields A then B.
            if (FontFamily.Data == DataEntry.Value && FontFamily.Value != null)
            {
                foreach (IfcId item2 in FontFamily.Value.Where((IfcId id) => !id.IsNull))
                {
                    yield return item2;
                }
            }
            if (FontStyle.Data == DataEntry.Value)
            {
                IfcId value = FontStyle.Value;
                if (!value.IsNull)
                {
                    yield return FontStyle.Value;
                }
            }
            if (FontVariant.Data == DataEntry.Value)
            {
                IfcId value2 = FontVariant.Value;
                if (!value2.IsNull)
                {
                    yield return FontVariant.Value;
                }
            }
            if (FontWeight.Data == DataEntry.Value)
            {
                IfcId value3 = FontWeight.Value;
                if (!value3.IsNull)
                {
                    yield return FontWeight.Value;
                }
            }
            // Leaving here only skips FontSize, the last field.
            if (FontSize.Data != DataEntry.Value)
            {
                yield break;
            }
            IfcId value4 = FontSize.Value;
            if (!value4.IsNull)
            {
                yield return FontSize.Value;
            }
        }

        /// <summary>
        /// Translates this id, the family list and every single reference through IfcIdCopy with
        /// map, then builds the copy in other without deduplication. The public constructor
        /// registers it, so discarding the result loses nothing.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_ = Name.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> fontFamily_ = FontFamily.IfcIdCopy(map);
            Entry<IfcId> fontStyle_ = FontStyle.IfcIdCopy(map);
            Entry<IfcId> fontVariant_ = FontVariant.IfcIdCopy(map);
            Entry<IfcId> fontWeight_ = FontWeight.IfcIdCopy(map);
            Entry<IfcId> fontSize_ = FontSize.IfcIdCopy(map);
            new IfcTextStyleFontModel(other, id, name_, fontFamily_, fontStyle_, fontVariant_, fontWeight_, fontSize_);
        }

        /// <summary>
        /// Returns at once when this id is already in map, so an entity reached through several
        /// paths of the graph is copied only once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId))
            {
                return;
            }
            // All references, including each family entry, are spawned before hashing, so the hash
            // is built from ids that exist in target.
            Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> fontFamily_ = FontFamily.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> fontStyle_ = FontStyle.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> fontVariant_ = FontVariant.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> fontWeight_ = FontWeight.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> fontSize_ = FontSize.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Hashing translated references lets the probe match entities already stored in target
            // rather than in the source database.
            uint contentHash = ComputeContentHash(name_, fontFamily_, fontStyle_, fontVariant_, fontWeight_, fontSize_);
            IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcTextStyleFontModel(null, IfcId.Null, name_, fontFamily_, fontStyle_, fontVariant_, fontWeight_, fontSize_, contentHash));
            if (enumerable != null)
            {
                // Candidates are tried in ascending id order and the first that passes DeepEquals
                // is reused and mapped, so deep-equal candidates 20 and 6 map to 6.
                foreach (IfcId item in enumerable.OrderBy((IfcId x) => x.Id))
                {
                    IfcTextStyleFontModel ifcTextStyleFontModel = (IfcTextStyleFontModel)target.GetObject(item);
                    if (DeepEquals(thisAddOns, ifcTextStyleFontModel, targetAddOns, callAsAddOn: false))
                    {
                        map.Add(IfcId, item);
                        return;
                    }
                }
            }
            // With no match, the new entity takes MaxIfcId() + 1 in target and is registered, and
            // its mapping is recorded before add-ons are spawned.
            IfcTextStyleFontModel ifcEntity = new IfcTextStyleFontModel(target, new IfcId(target.MaxIfcId() + 1), name_, fontFamily_, fontStyle_, fontVariant_, fontWeight_, fontSize_, contentHash);
            ifcEntity.AddToDatabase();
            map.Add(IfcId, ifcEntity.IfcId);
            // Add-ons listed in thisAddOns under this id are spawned onto the new entity, skipping
            // ids that resolve to null objects.
            if (!thisAddOns.TryGetValue(IfcId, out var value) || value == null)
            {
                return;
            }
            foreach (IfcBase item2 in from x in value.Select((IfcId id) => Database.GetObject(id))
                                      where x != null
                                      select x)
            {
                item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcEntity.IfcId);
            }
        }

        /// <summary>
        /// Empty, so this type contributes nothing when spawned as an add-on of another entity.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Null or another type gives false. FontFamily is compared through ContentEquals, and Name
        /// and the four single references through ==, all as ids without following them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            return item is IfcTextStyleFontModel ifcTextStyleFontModel && Name == ifcTextStyleFontModel.Name && FontFamily.ContentEquals(ifcTextStyleFontModel.FontFamily) && FontStyle == ifcTextStyleFontModel.FontStyle && FontVariant == ifcTextStyleFontModel.FontVariant && FontWeight == ifcTextStyleFontModel.FontWeight && FontSize == ifcTextStyleFontModel.FontSize;
        }

        /// <summary>
        /// A CRC over the six fields in declaration order. Reordering these calls changes every
        /// computed hash, and the same order must hold wherever a hash is computed for this type.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_1);
            crc.Add(fontFamily_2);
            crc.Add(fontStyle_3);
            crc.Add(fontVariant_4);
            crc.Add(fontWeight_5);
            crc.Add(fontSize_6);
            return crc.Inverse;
        }

        /// <summary>
        /// This type hooks onto no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each reference, including the family list, is hashed through AddDeepHash by resolving it
        /// in Database. The hash of this entity's add-on list is added last, using null when addOns
        /// is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, FontFamily, addOns);
            crc.AddDeepHash(Database, FontStyle, addOns);
            crc.AddDeepHash(Database, FontVariant, addOns);
            crc.AddDeepHash(Database, FontWeight, addOns);
            crc.AddDeepHash(Database, FontSize, addOns);
            List<IfcId> addOnTo = ((addOns != null && addOns.TryGetValue(IfcId, out var value)) ? value : null);
            crc.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares with an item that may belong to another database: each field, including the
        /// family list, is followed through both databases with their own add-on maps, and then the
        /// add-on lists found under each side's own id are compared. The first mismatch returns
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcTextStyleFontModel ifcTextStyleFontModel))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, ifcTextStyleFontModel.Database, ifcTextStyleFontModel.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(FontFamily, thisAddOns, ifcTextStyleFontModel.Database, ifcTextStyleFontModel.FontFamily, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(FontStyle, thisAddOns, ifcTextStyleFontModel.Database, ifcTextStyleFontModel.FontStyle, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(FontVariant, thisAddOns, ifcTextStyleFontModel.Database, ifcTextStyleFontModel.FontVariant, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(FontWeight, thisAddOns, ifcTextStyleFontModel.Database, ifcTextStyleFontModel.FontWeight, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(FontSize, thisAddOns, ifcTextStyleFontModel.Database, ifcTextStyleFontModel.FontSize, itemAddOns))
            {
                return false;
            }
            List<IfcId> addOnTo = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value)) ? value : null);
            List<IfcId> addOnTo2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcTextStyleFontModel.IfcId, out var value2)) ? value2 : null);
            return Database.DeepEqualsExpressSet(addOnTo, thisAddOns, ifcTextStyleFontModel.Database, addOnTo2, itemAddOns, true);
        }
    }
}
