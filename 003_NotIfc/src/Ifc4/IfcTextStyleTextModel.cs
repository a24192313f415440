using System;
using System.Collections.Generic;
using System.Linq;

//
// Automatically generated; do not edit!
//

namespace NotIfc.Ifc4 {
    // IFCTEXTSTYLETEXTMODEL
    // ATTRIBUTES:
    // TextIndent : IfcSizeSelect or IfcId
    // TextAlign : IfcId
    // TextDecoration : IfcId
    // LetterSpacing : IfcSizeSelect or IfcId
    // WordSpacing : IfcSizeSelect or IfcId
    // TextTransform : IfcId
    // LineHeight : IfcSizeSelect or IfcId
    //
    // INVERSE ATTRIBUTES:
    //
    // _underlying_type: IfcPresentationItem

    public sealed class IfcTextStyleTextModel : IfcPresentationItem {

        public readonly Entry<IfcId> TextIndent;
        public readonly Entry<IfcId> TextAlign;
        public readonly Entry<IfcId> TextDecoration;
        public readonly Entry<IfcId> LetterSpacing;
        public readonly Entry<IfcId> WordSpacing;
        public readonly Entry<IfcId> TextTransform;
        public readonly Entry<IfcId> LineHeight;

        public override IfcClassId ClassId() { return IfcClassId.IfcTextStyleTextModel; }

        public IfcTextStyleTextModel(IfcDatabase database, IfcId id, Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7) : this(database, id, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, ComputeContentHash(textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7)) {
            AddToDatabase();
        }
        
        IfcTextStyleTextModel(IfcDatabase database, IfcId id, Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7, uint contentHash) : base(database, id, contentHash) {
            TextIndent = textIndent_1;
            TextAlign = textAlign_2;
            TextDecoration = textDecoration_3;
            LetterSpacing = letterSpacing_4;
            WordSpacing = wordSpacing_5;
            TextTransform = textTransform_6;
            LineHeight = lineHeight_7;
        }

        public static IfcTextStyleTextModel Spawn(IfcDatabase db, Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7) {
            uint ch = ComputeContentHash(textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7);
            var idEnum = db.ExistingIfcId(new IfcTextStyleTextModel(null, IfcId.Null, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, ch));
            if (idEnum != null) {
                return (IfcTextStyleTextModel) db.GetObject(new IfcId(idEnum.Select(x => x.Id).Min()));
            }
            var result = new IfcTextStyleTextModel(db, new IfcId(db.MaxIfcId()+1), textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, ch); 
            result.AddToDatabase();
            return result;
        }

        public static (bool,IfcBase) TryTextStyleTextModelFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data) {
            bool success = true;
            string s;
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> textIndent_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                textIndent_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> textAlign_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                textAlign_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> textDecoration_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                textDecoration_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> letterSpacing_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                letterSpacing_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> wordSpacing_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                wordSpacing_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> textTransform_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                textTransform_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> lineHeight_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                lineHeight_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcTextStyleTextModel(database, id, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7));
        }

        public override string ToString() {
            return ImportIO.ToIfcString(IfcId)                             + "= IFCTEXTSTYLETEXTMODEL("
            + ImportIO.SelectToIfcString(TextIndent, Database) + ","
            + ImportIO.SelectToIfcString(TextAlign, Database) + ","
            + ImportIO.SelectToIfcString(TextDecoration, Database) + ","
            + ImportIO.SelectToIfcString(LetterSpacing, Database) + ","
            + ImportIO.SelectToIfcString(WordSpacing, Database) + ","
            + ImportIO.SelectToIfcString(TextTransform, Database) + ","
            + ImportIO.SelectToIfcString(LineHeight, Database)
            + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            if (TextIndent.Data == DataEntry.Value) {
                IfcId id = TextIndent.Value;
                if (!id.IsNull) yield return TextIndent.Value;
            }
            if (TextAlign.Data == DataEntry.Value) {
                IfcId id = TextAlign.Value;
                if (!id.IsNull) yield return TextAlign.Value;
            }
            if (TextDecoration.Data == DataEntry.Value) {
                IfcId id = TextDecoration.Value;
                if (!id.IsNull) yield return TextDecoration.Value;
            }
            if (LetterSpacing.Data == DataEntry.Value) {
                IfcId id = LetterSpacing.Value;
                if (!id.IsNull) yield return LetterSpacing.Value;
            }
            if (WordSpacing.Data == DataEntry.Value) {
                IfcId id = WordSpacing.Value;
                if (!id.IsNull) yield return WordSpacing.Value;
            }
            if (TextTransform.Data == DataEntry.Value) {
                IfcId id = TextTransform.Value;
                if (!id.IsNull) yield return TextTransform.Value;
            }
            if (LineHeight.Data == DataEntry.Value) {
                IfcId id = LineHeight.Value;
                if (!id.IsNull) yield return LineHeight.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> textIndent_1 = TextIndent.IfcIdCopy(map);
            Entry<IfcId> textAlign_2 = TextAlign.IfcIdCopy(map);
            Entry<IfcId> textDecoration_3 = TextDecoration.IfcIdCopy(map);
            Entry<IfcId> letterSpacing_4 = LetterSpacing.IfcIdCopy(map);
            Entry<IfcId> wordSpacing_5 = WordSpacing.IfcIdCopy(map);
            Entry<IfcId> textTransform_6 = TextTransform.IfcIdCopy(map);
            Entry<IfcId> lineHeight_7 = LineHeight.IfcIdCopy(map);
            new IfcTextStyleTextModel(other, id, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {
                Entry<IfcId> textIndent_1 = TextIndent.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> textAlign_2 = TextAlign.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> textDecoration_3 = TextDecoration.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> letterSpacing_4 = LetterSpacing.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> wordSpacing_5 = WordSpacing.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> textTransform_6 = TextTransform.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> lineHeight_7 = LineHeight.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint ch = ComputeContentHash(textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7);
                var idEnum = target.ExistingIfcId(new IfcTextStyleTextModel(null, IfcId.Null, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, ch));
                if (idEnum != null) {
                    foreach (var id in idEnum.OrderBy(x => x.Id)) {
                        IfcBase spawnedItem = target.GetObject(id);
                        if (DeepEquals(thisAddOns, (IfcTextStyleTextModel) spawnedItem, targetAddOns, false)) {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                IfcTextStyleTextModel result = new IfcTextStyleTextModel(target, new IfcId(target.MaxIfcId()+1), textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, ch);
                result.AddToDatabase();
                map.Add(IfcId, result.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null) {
                    foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcTextStyleTextModel) {
                var onRight = (IfcTextStyleTextModel)item;
                if (TextIndent == onRight.TextIndent) {
                    if (TextAlign == onRight.TextAlign) {
                        if (TextDecoration == onRight.TextDecoration) {
                            if (LetterSpacing == onRight.LetterSpacing) {
                                if (WordSpacing == onRight.WordSpacing) {
                                    if (TextTransform == onRight.TextTransform) {
                                        if (LineHeight == onRight.LineHeight) {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        static uint ComputeContentHash(Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7) {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, textIndent_1);
            ImportIO.Add(crc, textAlign_2);
            ImportIO.Add(crc, textDecoration_3);
            ImportIO.Add(crc, letterSpacing_4);
            ImportIO.Add(crc, wordSpacing_5);
            ImportIO.Add(crc, textTransform_6);
            ImportIO.Add(crc, lineHeight_7);
            return crc.Inverse;
        }
            
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { 
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, TextIndent, addOns);
            crc.AddDeepHash(Database, TextAlign, addOns);
            crc.AddDeepHash(Database, TextDecoration, addOns);
            crc.AddDeepHash(Database, LetterSpacing, addOns);
            crc.AddDeepHash(Database, WordSpacing, addOns);
            crc.AddDeepHash(Database, TextTransform, addOns);
            crc.AddDeepHash(Database, LineHeight, addOns);

            var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao) ? ao : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcTextStyleTextModel)) return false;
            var onRight = (IfcTextStyleTextModel)item;
            if (!ImportDeepComparison.DeepEquals(Database, TextIndent, thisAddOns, onRight.Database, onRight.TextIndent, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TextAlign, thisAddOns, onRight.Database, onRight.TextAlign, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TextDecoration, thisAddOns, onRight.Database, onRight.TextDecoration, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LetterSpacing, thisAddOns, onRight.Database, onRight.LetterSpacing, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, WordSpacing, thisAddOns, onRight.Database, onRight.WordSpacing, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TextTransform, thisAddOns, onRight.Database, onRight.TextTransform, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LineHeight, thisAddOns, onRight.Database, onRight.LineHeight, itemAddOns)) return false;

            var ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisOwnAddOns) ? thisOwnAddOns : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(onRight.IfcId, out List<IfcId> ownItemAddOns) ? ownItemAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, onRight.Database, itemAddOn, itemAddOns, true);
        }
    }
}
