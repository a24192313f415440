/*
 * Models a text style entity with a name, three further entity references and a boolean flag, and
 * manages it inside an IfcDatabase. Objects come from three paths: parsing positional argument
 * strings, Spawn, which reuses a stored entity whose content hash matches, and SpawnDeepCopyTo,
 * which copies the entity and its reference graph into another database and records id mappings.
 * Every path computes ComputeContentHash over the same five fields, so the probe objects passed to
 * ExistingIfcId can find matches. SameContent compares shallowly and DeepHash and DeepEquals
 * compare the whole graph, while ToString writes the fields back in the order the parser reads
 * them.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable RCS1123 // Add parentheses when necessary.
#pragma warning disable RCS1138 // Add summary to documentation comment.
#nullable disable
namespace NotIfc.Ifc4
{
    public sealed class IfcTextStyle : IfcPresentationStyle, IIfcPresentationStyleSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// <summary>
        /// A reference field: like the other Entry fields it carries a Data state, and it counts as
        /// a reference only when Data is DataEntry.Value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> TextCharacterAppearance;

        public readonly Entry<IfcId> TextStyle;

        public readonly Entry<IfcId> TextFontStyle;

        /// <summary>
        /// A plain boolean, so copying and deep comparison pass it through as is rather than
        /// translating it through the id map.
        /// </summary>
        public readonly Entry<bool> ModelOrDraughting;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTextStyle;
        }

        /// <summary>
        /// The content hash is computed from the arguments before the private constructor runs, and
        /// AddToDatabase then registers the object, so every instance built through this
        /// constructor ends up in database.
        /// </summary>
        public IfcTextStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5)
            : this(database, id, name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5, ComputeContentHash(name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering them. Spawn and SpawnDeepCopyTo call it with a
        /// null database and IfcId.Null to build a throwaway probe for ExistingIfcId, and again
        /// with a real database before calling AddToDatabase themselves.
        /// </summary>
        private IfcTextStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5, uint contentHash)
            : base(database, id, name_1, contentHash)
        {
            TextCharacterAppearance = textCharacterAppearance_2;
            TextStyle = textStyle_3;
            TextFontStyle = textFontStyle_4;
            ModelOrDraughting = modelOrDraughting_5;
        }

        /// <summary>
        /// Returns a stored entity instead of adding another one when ExistingIfcId reports
        /// candidates for the probe, choosing the smallest id, so candidates 7 and 3 give 3.
        /// Otherwise the new object takes MaxIfcId() + 1, so a database whose highest id is 41
        /// stores it as 42.
        /// </summary>
        public static IfcTextStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5)
        {
            uint contentHash = ComputeContentHash(name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5);
            IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcTextStyle(null, IfcId.Null, name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5, contentHash));
            if (enumerable != null)
            {
                return (IfcTextStyle)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
            }
            IfcTextStyle ifcEntity = new IfcTextStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5, contentHash);
            ifcEntity.AddToDatabase();
            return ifcEntity;
        }

        /// <summary>
        /// Reads index 0 as Name, 1 as TextCharacterAppearance, 2 as TextStyle, 3 as TextFontStyle
        /// and 4 as ModelOrDraughting, and reads a missing index as "$". A field that fails to
        /// parse is reported through Messages.Handle, replaced by a null entry and clears the
        /// returned flag, but parsing goes on, so the caller always gets an object plus a flag
        /// telling whether every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryTextStyleFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool item = true;
            string toParse = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> name_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> textCharacterAppearance_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                textCharacterAppearance_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<IfcId> textStyle_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + toParse);
                textStyle_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 3 < data.Count ? data[3] : "$";
            // TextFontStyle is parsed as a select, which needs the database, unlike the three
            // plain fields before it.
            if (!ImportIO.TrySelectFromIfcString(toParse, database, out Entry<IfcId> textFontStyle_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + toParse);
                textFontStyle_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            toParse = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(toParse, out Entry<bool> modelOrDraughting_))
            {
                item = false;
                Messages.Handle(Messages.Type.Error, "IfcTextStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + toParse);
                modelOrDraughting_ = new Entry<bool>(DataEntry.Null, false);
            }
            // The public constructor registers the object under id even when the flag is false.
            return (item, new IfcTextStyle(database, id, name_, textCharacterAppearance_, textStyle_, textFontStyle_, modelOrDraughting_));
        }

        /// <summary>
        /// Name and TextFontStyle are written through SelectToIfcString with Database and the
        /// others through ToIfcString, in the parser's field order.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCTEXTSTYLE(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(TextCharacterAppearance) + "," + ImportIO.ToIfcString(TextStyle) + "," + ImportIO.SelectToIfcString(TextFontStyle, Database) + "," + ImportIO.ToIfcString(ModelOrDraughting) + ");";
        }

        /// <summary>
        /// Yields the base class references first, then TextCharacterAppearance, TextStyle and
        /// TextFontStyle in that order, skipping entries whose Data is not DataEntry.Value and ids
        /// that are null. ModelOrDraughting holds no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if (TextCharacterAppearance.Data == DataEntry.Value)
            {
                IfcId value = TextCharacterAppearance.Value;
                if (!value.IsNull)
                {
                    yield return TextCharacterAppearance.Value;
                }
            }
            if (TextStyle.Data == DataEntry.Value)
            {
                IfcId value = TextStyle.Value;
                if (!value.IsNull)
                {
                    yield return TextStyle.Value;
                }
            }
            // Leaving here only skips the last field, because nothing follows it.
            if (TextFontStyle.Data != DataEntry.Value)
            {
                yield break;
            }
            IfcId value2 = TextFontStyle.Value;
            if (!value2.IsNull)
            {
                yield return TextFontStyle.Value;
            }
        }

        /// <summary>
        /// Translates this id and every reference through IfcIdCopy with map and builds the copy in
        /// other without any deduplication. The public constructor registers the copy, so it is
        /// kept by other even though the result is discarded.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_ = Name.IfcIdCopy(map);
            Entry<IfcId> textCharacterAppearance_ = TextCharacterAppearance.IfcIdCopy(map);
            Entry<IfcId> textStyle_ = TextStyle.IfcIdCopy(map);
            Entry<IfcId> textFontStyle_ = TextFontStyle.IfcIdCopy(map);
            new IfcTextStyle(other, id, name_, textCharacterAppearance_, textStyle_, textFontStyle_, ModelOrDraughting);
        }

        /// <summary>
        /// An id already present in map returns at once, so an entity reached through several
        /// references is copied only once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId))
            {
                return;
            }
            // References are spawned first, so their target ids exist before the content hash is
            // computed from them.
            Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> textCharacterAppearance_ = TextCharacterAppearance.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> textStyle_ = TextStyle.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> textFontStyle_ = TextFontStyle.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(name_, textCharacterAppearance_, textStyle_, textFontStyle_, ModelOrDraughting);
            IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcTextStyle(null, IfcId.Null, name_, textCharacterAppearance_, textStyle_, textFontStyle_, ModelOrDraughting, contentHash));
            if (enumerable != null)
            {
                // Candidates are checked in ascending id order and the first one that passes
                // DeepEquals is reused, so with deep-equal candidates 12 and 5 the copy maps to 5.
                foreach (IfcId item in enumerable.OrderBy((IfcId x) => x.Id))
                {
                    IfcTextStyle ifcTextStyle = (IfcTextStyle)target.GetObject(item);
                    if (DeepEquals(thisAddOns, ifcTextStyle, targetAddOns, callAsAddOn: false))
                    {
                        map.Add(IfcId, item);
                        return;
                    }
                }
            }
            // With no match, the new entity takes MaxIfcId() + 1 in target, and the mapping is
            // recorded before any add-ons are processed.
            IfcTextStyle ifcEntity = new IfcTextStyle(target, new IfcId(target.MaxIfcId() + 1), name_, textCharacterAppearance_, textStyle_, textFontStyle_, ModelOrDraughting, contentHash);
            ifcEntity.AddToDatabase();
            map.Add(IfcId, ifcEntity.IfcId);
            // Entities listed in thisAddOns under this id are spawned onto the new entity, and ids
            // that resolve to null objects are skipped.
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
        /// Empty, so this type adds nothing when another entity spawns it as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Null or another type gives false. Otherwise all five fields must match with ==, which
        /// compares references as ids without following them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            return item is IfcTextStyle ifcTextStyle && Name == ifcTextStyle.Name && TextCharacterAppearance == ifcTextStyle.TextCharacterAppearance && TextStyle == ifcTextStyle.TextStyle && TextFontStyle == ifcTextStyle.TextFontStyle && ModelOrDraughting == ifcTextStyle.ModelOrDraughting;
        }

        /// <summary>
        /// A CRC over the five fields in declaration order. The order is part of the value, so
        /// reordering these calls changes every computed hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_1);
            crc.Add(textCharacterAppearance_2);
            crc.Add(textStyle_3);
            crc.Add(textFontStyle_4);
            crc.Add(modelOrDraughting_5);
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
        /// Each reference is hashed through AddDeepHash by resolving it in Database, and the
        /// boolean is added directly. The hash of this entity's add-on list is mixed in last, using
        /// null when addOns is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, TextCharacterAppearance, addOns);
            crc.AddDeepHash(Database, TextStyle, addOns);
            crc.AddDeepHash(Database, TextFontStyle, addOns);
            crc.Add(ModelOrDraughting);
            List<IfcId> addOnTo = ((addOns != null && addOns.TryGetValue(IfcId, out var value)) ? value : null);
            crc.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares with an item that may live in another database: each reference is followed
        /// through both databases with their own add-on maps, the boolean is compared directly, and
        /// then the add-on lists found under each side's own id are compared. The first mismatch
        /// returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcTextStyle ifcTextStyle))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, ifcTextStyle.Database, ifcTextStyle.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(TextCharacterAppearance, thisAddOns, ifcTextStyle.Database, ifcTextStyle.TextCharacterAppearance, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(TextStyle, thisAddOns, ifcTextStyle.Database, ifcTextStyle.TextStyle, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(TextFontStyle, thisAddOns, ifcTextStyle.Database, ifcTextStyle.TextFontStyle, itemAddOns))
            {
                return false;
            }
            if (ModelOrDraughting != ifcTextStyle.ModelOrDraughting)
            {
                return false;
            }
            List<IfcId> addOnTo = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value)) ? value : null);
            List<IfcId> addOnTo2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcTextStyle.IfcId, out var value2)) ? value2 : null);
            return Database.DeepEqualsExpressSet(addOnTo, thisAddOns, ifcTextStyle.Database, addOnTo2, itemAddOns, true);
        }
    }
}
