/*
 * Two sealed entity classes, a text literal with an extent and box alignment and a text style,
 * hold their attributes as Entry values that are either set or null, and point to other entities
 * by IfcId within an IfcDatabase. Objects come from three places: parsing a list of attribute
 * strings, Spawn, which first asks the database for an equal object, and AddCopyTo, which rebuilds
 * them in another database through an id map. A CRC content hash is computed once at construction
 * and passed to the base class. SameContent compares stored ids. DeepHash and DeepEquals follow
 * references across databases together with caller-supplied add-on lists, so equal objects give
 * equal deep hashes only while both methods walk the same fields the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds Extent and BoxAlignment, both references by IfcId, to the literal, placement and path
    /// held by the base text literal.
    /// </summary>
    public sealed class IfcTextLiteralWithExtent : IfcTextLiteral
    {
        public readonly Entry<IfcId> Extent;
        public readonly Entry<IfcId> BoxAlignment;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTextLiteralWithExtent;
        }

        /// <summary>
        /// Public constructor for callers that already have an id. It hashes the five attributes,
        /// then registers the object, so every object built this way is added to the database
        /// passed in.
        /// </summary>
        public IfcTextLiteralWithExtent(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5)
          : this(database, id, literal_1, placement_2, path_3, extent_4, boxAlignment_5, ComputeContentHash(literal_1, placement_2, path_3, extent_4, boxAlignment_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without registering. Spawn relies on this to build a throwaway probe with a
        /// null database and IfcId.Null, which must not be added anywhere.
        /// </summary>
        private IfcTextLiteralWithExtent(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5, uint contentHash) : base(database,  id, literal_1, placement_2, path_3, contentHash)
        {
            Extent = extent_4;
            BoxAlignment = boxAlignment_5;
        }

        public static IfcTextLiteralWithExtent Spawn(IfcDatabase db, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5)
        {
            // The hash is computed once and given to both the probe and, if needed, the real
            // object, so both carry the same value.
            var cHash = ComputeContentHash(literal_1, placement_2, path_3, extent_4, boxAlignment_5);

            // ExistingIfcId is asked with the probe, and a non-null answer is treated as a set of
            // matching objects.
            var existing = db.ExistingIfcId(new IfcTextLiteralWithExtent(null, IfcId.Null, literal_1, placement_2, path_3, extent_4, boxAlignment_5, cHash));
            if (existing != null)
            {
                // When several matches exist the smallest Id is taken, e.g. matches #12 and #7
                // give #7, so the choice does not depend on the order the matches come back in.
                return (IfcTextLiteralWithExtent)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids follow the current maximum: with #41 as the highest id the new object
            // becomes #42. The private constructor is used here so that AddToDatabase runs only
            // once, on the next line.
            var result = new IfcTextLiteralWithExtent(db, new IfcId(db.MaxIfcId() + 1), literal_1, placement_2, path_3, extent_4, boxAlignment_5, cHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads the STEP attribute strings in the order literal, placement, path, extent, box
        /// alignment. Each failed field is logged as an error and set to a null entry, and parsing
        /// goes on. The returned bool is false if any field failed, but the object is built and
        /// registered either way.
        /// </summary>
        public static (bool, IfcBase) TryTextLiteralWithExtentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            bool result = true;
            string s;

            // A list shorter than five is read as "$", the STEP unset marker, for the missing
            // positions. A two-item list therefore still reaches every parser instead of throwing
            // on the index.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> literal_1))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextLiteralWithExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                literal_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            // Placement goes through the select parser, which also takes the database.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> placement_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextLiteralWithExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                placement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcTextPath> path_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextLiteralWithExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcTextPath> from {s}");
                path_3 = new Entry<IfcTextPath>(DataEntry.Null, IfcTextPath.NULL);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> extent_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextLiteralWithExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                extent_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> boxAlignment_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextLiteralWithExtent {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                boxAlignment_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor is used, so the parsed entity is added to the database even
            // when result is false.
            return (result, new Ifc4x3Add2.IfcTextLiteralWithExtent(database, id, literal_1, placement_2, path_3, extent_4, boxAlignment_5));
        }

        /// <summary>
        /// Writes one STEP data line of the form #5= IFCTEXTLITERALWITHEXTENT(...); with attributes
        /// in the order the parser reads them. Literal, placement and box alignment go through the
        /// select writer; path and extent go through the plain writer.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCTEXTLITERALWITHEXTENT({ImportIO.SelectToIfcString(Literal, Database)}," +
                $"{ImportIO.SelectToIfcString(Placement, Database)},{ImportIO.ToIfcString(Path)},{ImportIO.ToIfcString(Extent)}," +
                $"{ImportIO.SelectToIfcString(BoxAlignment, Database)});";
        }

        /// <summary>
        /// Yields the base class references first. Extent and BoxAlignment follow only when they
        /// are set and not IfcId.Null. Path is an enumeration and never yields an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var refId in base.ReferencedIfcIds())
                yield return refId;
            if (Extent.Data == DataEntry.Value)
            {
                var eref = Extent.Value;
                if (!eref.IsNull)
                    yield return Extent.Value;
            }
            if (BoxAlignment.Data == DataEntry.Value)
            {
                var eref = BoxAlignment.Value;
                if (!eref.IsNull)
                    yield return BoxAlignment.Value;
            }
        }

        /// <summary>
        /// Maps this object's id and each referenced id through map, then builds the copy in other,
        /// where the public constructor registers it. Path holds no id and is passed unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = this.IfcId.IfcIdCopy(map);
            var nLiteral = Literal.IfcIdCopy(map);
            var nPlacement = Placement.IfcIdCopy(map);
            var nExtent = Extent.IfcIdCopy(map);
            var nBoxAlignment = BoxAlignment.IfcIdCopy(map);
            new IfcTextLiteralWithExtent(other, newId, nLiteral, nPlacement, Path, nExtent, nBoxAlignment);
        }

        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow comparison: referenced ids are compared as stored values and are not followed.
        /// Two literals in different databases that point to equal objects under different ids
        /// therefore differ here, and DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            // Any other entity type is never equal.
            var ifcitem = item as IfcTextLiteralWithExtent;
            if (ifcitem == null)
                return false;

            if (Literal != ifcitem.Literal)
                return false;
            if (Placement != ifcitem.Placement)
                return false;
            if (Path != ifcitem.Path)
                return false;
            if (Extent != ifcitem.Extent)
                return false;
            if (BoxAlignment != ifcitem.BoxAlignment)
                return false;

            return true;
        }

        /// <summary>
        /// The order of the Add calls defines the hash, so reordering them changes the hash of
        /// every object built afterwards.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            c.Add(literal_1);
            c.Add(placement_2);
            // Path is hashed as its data tag byte, then its enum byte only when it is set. Two
            // null paths therefore hash alike whatever value they carry.
            c.Add((byte)path_3.Data);
            if (path_3.Data == DataEntry.Value)
            {
                c.Add((byte)path_3.Value);
            }
            c.Add(extent_4);
            c.Add(boxAlignment_5);
            return c.Inverse;
        }

        /// <summary>
        /// This entity is not an add-on of any other, so it contributes no entries to the add-on
        /// lists used by DeepHash and DeepEquals.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, references are hashed through AddDeepHash with the database, so
        /// the result depends on what is referenced rather than on the id numbers. Path is hashed
        /// the same way as in ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Literal, addOns);
            c.AddDeepHash(Database, Placement, addOns);
            c.Add((byte)Path.Data);
            if (Path.Data == DataEntry.Value)
            {
                c.Add((byte)Path.Value);
            }
            c.AddDeepHash(Database, Extent, addOns);
            c.AddDeepHash(Database, BoxAlignment, addOns);
            List<IfcId> thisAddonsOfThis;
            // The double negation reads: addOns is non-null and has an entry for this id.
            // Otherwise a null set is hashed in its place, so the hash takes the same step whether
            // or not add-ons exist.
            if (!(addOns == null || !addOns.TryGetValue(IfcId, out thisAddonsOfThis)))
            {
                c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddonsOfThis, addOns, callAsAddOn: true));
            }
            else
            {
                c.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, callAsAddOn: true));
            }
            return c.Inverse;
        }

        /// <summary>
        /// Compares field by field across two databases, each with its own add-on map, and returns
        /// false at the first difference. The add-on sets are compared last. Fields are checked in
        /// the order DeepHash hashes them.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            var ifcitem = item as IfcTextLiteralWithExtent;
            if (ifcitem == null)
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Literal, thisAddOns, ifcitem.Database, ifcitem.Literal, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Placement, thisAddOns, ifcitem.Database, ifcitem.Placement, itemAddOns))
            {
                return false;
            }
            // Path holds no reference and is compared directly.
            if (Path != ifcitem.Path)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Extent, thisAddOns, ifcitem.Database, ifcitem.Extent, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, BoxAlignment, thisAddOns, ifcitem.Database, ifcitem.BoxAlignment, itemAddOns))
            {
                return false;
            }
            // Four cases follow: add-ons found for both sides, only this side, only the item, or
            // neither. A side without an entry is passed as null, and the set comparison decides
            // how null matches a list.
            List<IfcId> thisAddonsOfThis;
            if (!(thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out thisAddonsOfThis)))
            {
                List<IfcId> thisAddonsOfOther;
                if (!(itemAddOns == null || !itemAddOns.TryGetValue(ifcitem.IfcId, out thisAddonsOfOther)))
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddonsOfThis,
                          thisAddOns, ifcitem.Database, thisAddonsOfOther, itemAddOns, callAsAddOn: true))
                        return false;
                }
                else
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddonsOfThis,
                          thisAddOns, ifcitem.Database, null, itemAddOns, callAsAddOn: true))
                        return false;
                }
            }
            else
            {
                List<IfcId> itemAddonsOfOther;
                if (!(itemAddOns == null || !itemAddOns.TryGetValue(ifcitem.IfcId, out itemAddonsOfOther)))
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, ifcitem.Database, 
                          itemAddonsOfOther, itemAddOns, callAsAddOn: true))
                        return false;
                }
                else
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, ifcitem.Database,
                          null, itemAddOns, callAsAddOn: true))
                        return false;
                }
            }

            return true;
        }
    }
}

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds character appearance, text style, font style and a model-or-draughting flag to the name
    /// held by the base presentation style. The first three are references by IfcId.
    /// </summary>
    public sealed class IfcTextStyle : IfcPresentationStyle
    {
        public readonly Entry<IfcId> TextCharacterAppearance;
        public readonly Entry<IfcId> TextStyle;
        public readonly Entry<IfcId> TextFontStyle;
        public readonly Entry<bool> ModelOrDraughting;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTextStyle;
        }

        /// <summary>
        /// Hashes the five attributes and then registers the object, as in the text literal class
        /// above.
        /// </summary>
        public IfcTextStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5)
          : this(database, id, name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5, ComputeContentHash(name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without registering, for the probe that Spawn builds with a null database.
        /// </summary>
        private IfcTextStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5, uint contentHash) : base(database,  id, name_1, contentHash)
        {
            TextCharacterAppearance = textCharacterAppearance_2;
            TextStyle = textStyle_3;
            TextFontStyle = textFontStyle_4;
            ModelOrDraughting = modelOrDraughting_5;
        }

        /// <summary>
        /// Returns the equal text style with the lowest id if ExistingIfcId finds any. Otherwise it
        /// creates one at the id just past the current maximum and registers it once.
        /// </summary>
        public static IfcTextStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5)
        {
            var cHash = ComputeContentHash(name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5);

            var existing = db.ExistingIfcId(new IfcTextStyle(null, IfcId.Null, name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5, cHash));
            if (existing != null)
            {
                return (IfcTextStyle)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            var result = new IfcTextStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5, cHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Follows the same parse pattern: missing strings read as "$", and each failure is logged
        /// and replaced by a null entry. The object is built and registered in every case. Only the
        /// font style goes through the select parser.
        /// </summary>
        public static (bool, IfcBase) TryTextStyleFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            bool result = true;
            string s;

            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyle {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> textCharacterAppearance_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyle {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                textCharacterAppearance_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> textStyle_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyle {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                textStyle_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> textFontStyle_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyle {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                textFontStyle_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> modelOrDraughting_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyle {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {s}");
                // A failed flag becomes a null entry holding false.
                modelOrDraughting_5 = new Entry<bool>(DataEntry.Null, false);
            }

            return (result, new Ifc4x3Add2.IfcTextStyle(database, id, name_1, textCharacterAppearance_2, textStyle_3, textFontStyle_4, modelOrDraughting_5));
        }

        /// <summary>
        /// Name and font style are written as selects and the rest plainly, in the order the parser
        /// reads them.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCTEXTSTYLE({ImportIO.SelectToIfcString(Name, Database)}," +
                $"{ImportIO.ToIfcString(TextCharacterAppearance)},{ImportIO.ToIfcString(TextStyle)}," +
                $"{ImportIO.SelectToIfcString(TextFontStyle, Database)},{ImportIO.ToIfcString(ModelOrDraughting)});";
        }

        /// <summary>
        /// ModelOrDraughting is a flag, not a reference, so at most three ids follow the base ones.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var refId in base.ReferencedIfcIds())
                yield return refId;
            if (TextCharacterAppearance.Data == DataEntry.Value)
            {
                var eref = TextCharacterAppearance.Value;
                if (!eref.IsNull)
                    yield return TextCharacterAppearance.Value;
            }
            if (TextStyle.Data == DataEntry.Value)
            {
                var eref = TextStyle.Value;
                if (!eref.IsNull)
                    yield return TextStyle.Value;
            }
            if (TextFontStyle.Data == DataEntry.Value)
            {
                var eref = TextFontStyle.Value;
                if (!eref.IsNull)
                    yield return TextFontStyle.Value;
            }
        }

        /// <summary>
        /// Every id-bearing field is mapped through map; the flag is copied unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = this.IfcId.IfcIdCopy(map);
            var nName = Name.IfcIdCopy(map);
            var nTextCharacterAppearance = TextCharacterAppearance.IfcIdCopy(map);
            var nTextStyle = TextStyle.IfcIdCopy(map);
            var nTextFontStyle = TextFontStyle.IfcIdCopy(map);
            new IfcTextStyle(other, newId, nName, nTextCharacterAppearance, nTextStyle, nTextFontStyle, ModelOrDraughting);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow comparison of stored values, including referenced ids, without following them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            var ifcitem = item as IfcTextStyle;
            if (ifcitem == null)
                return false;

            if (Name != ifcitem.Name)
                return false;
            if (TextCharacterAppearance != ifcitem.TextCharacterAppearance)
                return false;
            if (TextStyle != ifcitem.TextStyle)
                return false;
            if (TextFontStyle != ifcitem.TextFontStyle)
                return false;
            if (ModelOrDraughting != ifcitem.ModelOrDraughting)
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the literal class, every field including the bool entry goes straight to Add.
        /// Field order alone fixes the hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> textCharacterAppearance_2, Entry<IfcId> textStyle_3, Entry<IfcId> textFontStyle_4, Entry<bool> modelOrDraughting_5)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            c.Add(name_1);
            c.Add(textCharacterAppearance_2);
            c.Add(textStyle_3);
            c.Add(textFontStyle_4);
            c.Add(modelOrDraughting_5);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The four references are hashed deeply through the database, and the flag is hashed
        /// directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, TextCharacterAppearance, addOns);
            c.AddDeepHash(Database, TextStyle, addOns);
            c.AddDeepHash(Database, TextFontStyle, addOns);
            c.Add(ModelOrDraughting);
            List<IfcId> thisAddonsOfThis;
            if (!(addOns == null || !addOns.TryGetValue(IfcId, out thisAddonsOfThis)))
            {
                c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddonsOfThis, addOns, callAsAddOn: true));
            }
            else
            {
                c.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, callAsAddOn: true));
            }
            return c.Inverse;
        }

        /// <summary>
        /// Has the same structure as the literal's DeepEquals: references are followed, the flag is
        /// compared directly, then the add-on sets are compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            var ifcitem = item as IfcTextStyle;
            if (ifcitem == null)
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcitem.Database, ifcitem.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, TextCharacterAppearance, thisAddOns, ifcitem.Database, ifcitem.TextCharacterAppearance, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, TextStyle, thisAddOns, ifcitem.Database, ifcitem.TextStyle, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, TextFontStyle, thisAddOns, ifcitem.Database, ifcitem.TextFontStyle, itemAddOns))
            {
                return false;
            }
            if (ModelOrDraughting != ifcitem.ModelOrDraughting)
            {
                return false;
            }
            List<IfcId> thisAddonsOfThis;
            // Uses the same four-way add-on handling as the literal class: a missing map or a
            // missing entry for an id becomes null.
            if (!(thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out thisAddonsOfThis)))
            {
                List<IfcId> thisAddonsOfOther;
                if (!(itemAddOns == null || !itemAddOns.TryGetValue(ifcitem.IfcId, out thisAddonsOfOther)))
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddonsOfThis,
                          thisAddOns, ifcitem.Database, thisAddonsOfOther, itemAddOns, callAsAddOn: true))
                        return false;
                }
                else
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddonsOfThis,
                          thisAddOns, ifcitem.Database, null, itemAddOns, callAsAddOn: true))
                        return false;
                }
            }
            else
            {
                List<IfcId> itemAddonsOfOther;
                if (!(itemAddOns == null || !itemAddOns.TryGetValue(ifcitem.IfcId, out itemAddonsOfOther)))
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, ifcitem.Database, 
                          itemAddonsOfOther, itemAddOns, callAsAddOn: true))
                        return false;
                }
                else
                {
                    if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, ifcitem.Database,
                          null, itemAddOns, callAsAddOn: true))
                        return false;
                }
            }

            return true;
        }
    }
}
