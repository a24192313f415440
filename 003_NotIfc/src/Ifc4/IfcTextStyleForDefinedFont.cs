using System;
using System.Collections.Generic;
using System.Linq;

//
// Automatically generated; do not edit!
//

namespace NotIfc.Ifc4 {
    // IFCTEXTSTYLEFORDEFINEDFONT
    // ATTRIBUTES:
    // Colour : IfcColour or IfcId
    // BackgroundColour : IfcColour or IfcId
    //
    // INVERSE ATTRIBUTES:
    //
    // _underlying_type: IfcPresentationItem

    public sealed class IfcTextStyleForDefinedFont : IfcPresentationItem {

        public readonly Entry<IfcId> Colour;
        public readonly Entry<IfcId> BackgroundColour;

        public override IfcClassId ClassId() { return IfcClassId.IfcTextStyleForDefinedFont; }

        public IfcTextStyleForDefinedFont(IfcDatabase database, IfcId id, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2) : this(database, id, colour_1, backgroundColour_2, ComputeContentHash(colour_1, backgroundColour_2)) {
            AddToDatabase();
        }
        
        IfcTextStyleForDefinedFont(IfcDatabase database, IfcId id, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2, uint contentHash) : base(database, id, contentHash) {
            Colour = colour_1;
            BackgroundColour = backgroundColour_2;
        }

        public static IfcTextStyleForDefinedFont Spawn(IfcDatabase db, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2) {
            uint ch = ComputeContentHash(colour_1, backgroundColour_2);
            var idEnum = db.ExistingIfcId(new IfcTextStyleForDefinedFont(null, IfcId.Null, colour_1, backgroundColour_2, ch));
            if (idEnum != null) {
                return (IfcTextStyleForDefinedFont) db.GetObject(new IfcId(idEnum.Select(x => x.Id).Min()));
            }
            var result = new IfcTextStyleForDefinedFont(db, new IfcId(db.MaxIfcId()+1), colour_1, backgroundColour_2, ch); 
            result.AddToDatabase();
            return result;
        }

        public static (bool,IfcBase) TryTextStyleForDefinedFontFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data) {
            bool success = true;
            string s;
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> colour_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleForDefinedFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                colour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> backgroundColour_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleForDefinedFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                backgroundColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcTextStyleForDefinedFont(database, id, colour_1, backgroundColour_2));
        }

        public override string ToString() {
            return ImportIO.ToIfcString(IfcId)                             + "= IFCTEXTSTYLEFORDEFINEDFONT("
            + ImportIO.SelectToIfcString(Colour, Database) + ","
            + ImportIO.SelectToIfcString(BackgroundColour, Database)
            + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            if (Colour.Data == DataEntry.Value) {
                IfcId id = Colour.Value;
                if (!id.IsNull) yield return Colour.Value;
            }
            if (BackgroundColour.Data == DataEntry.Value) {
                IfcId id = BackgroundColour.Value;
                if (!id.IsNull) yield return BackgroundColour.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> colour_1 = Colour.IfcIdCopy(map);
            Entry<IfcId> backgroundColour_2 = BackgroundColour.IfcIdCopy(map);
            new IfcTextStyleForDefinedFont(other, id, colour_1, backgroundColour_2);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {
                Entry<IfcId> colour_1 = Colour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> backgroundColour_2 = BackgroundColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint ch = ComputeContentHash(colour_1, backgroundColour_2);
                var idEnum = target.ExistingIfcId(new IfcTextStyleForDefinedFont(null, IfcId.Null, colour_1, backgroundColour_2, ch));
                if (idEnum != null) {
                    foreach (var id in idEnum.OrderBy(x => x.Id)) {
                        IfcBase spawnedItem = target.GetObject(id);
                        if (DeepEquals(thisAddOns, (IfcTextStyleForDefinedFont) spawnedItem, targetAddOns, false)) {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                IfcTextStyleForDefinedFont result = new IfcTextStyleForDefinedFont(target, new IfcId(target.MaxIfcId()+1), colour_1, backgroundColour_2, ch);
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
            if (item != null && item is IfcTextStyleForDefinedFont) {
                var onRight = (IfcTextStyleForDefinedFont)item;
                if (Colour == onRight.Colour) {
                    if (BackgroundColour == onRight.BackgroundColour) {
                        return true;
                    }
                }
            }
            return false;
        }

        static uint ComputeContentHash(Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2) {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, colour_1);
            ImportIO.Add(crc, backgroundColour_2);
            return crc.Inverse;
        }
            
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { 
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Colour, addOns);
            crc.AddDeepHash(Database, BackgroundColour, addOns);

            var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao) ? ao : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcTextStyleForDefinedFont)) return false;
            var onRight = (IfcTextStyleForDefinedFont)item;
            if (!ImportDeepComparison.DeepEquals(Database, Colour, thisAddOns, onRight.Database, onRight.Colour, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BackgroundColour, thisAddOns, onRight.Database, onRight.BackgroundColour, itemAddOns)) return false;

            var ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisOwnAddOns) ? thisOwnAddOns : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(onRight.IfcId, out List<IfcId> ownItemAddOns) ? ownItemAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, onRight.Database, itemAddOn, itemAddOns, true);
        }
    }
}
