/*
 * Describes a text style by two id-valued entries, a colour and a background colour, and ties it
 * to an IfcDatabase for creation, parsing, writing, copying and comparison. The public constructor
 * hashes both entries and registers the object, while Spawn first looks for an object with equal
 * content and reuses the one with the smallest id. Parsing, ToString, ReferencedIfcIds and the
 * copy and comparison methods all handle the colour before the background colour. It derives
 * directly from IfcBase and passes no name to the base.
 */
#nullable disable
namespace NotIfc.Ifc2x3;

using System;
using NotIfc;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

public sealed class IfcTextStyleForDefinedFont : IfcBase, IIfcCharacterStyleSelect
{
    public override IfcClassId ClassId() => IfcClassId.IfcTextStyleForDefinedFont;

    public readonly Entry<IfcId> Colour;
    public readonly Entry<IfcId> BackgroundColour;

    /// <summary>
    /// Registers at once, so the parser and AddCopyTo add their results to the target database.
    /// </summary>
    public IfcTextStyleForDefinedFont(IfcDatabase database, IfcId id, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2) : this(database, id, colour_1, backgroundColour_2, ComputeContentHash(colour_1, backgroundColour_2))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Builds without registering; Spawn uses it for the lookup probe and for the object it then
    /// registers itself.
    /// </summary>
    private IfcTextStyleForDefinedFont(IfcDatabase database, IfcId id, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2, uint contentHash)
        : base(database, id, contentHash)
    {
        Colour = colour_1;
        BackgroundColour = backgroundColour_2;
    }

    public static IfcTextStyleForDefinedFont Spawn(IfcDatabase db, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2)
    {
        var c = ComputeContentHash(colour_1, backgroundColour_2);
        // The probe has a null database and IfcId.Null and exists only to query ExistingIfcId.
        var existing = db.ExistingIfcId(new IfcTextStyleForDefinedFont(null, IfcId.Null, colour_1, backgroundColour_2, c));
        if (existing != null)
            return (IfcTextStyleForDefinedFont)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        // A new id is one past the current maximum.
        var ret = new IfcTextStyleForDefinedFont(db, new(db.MaxIfcId() + 1), colour_1, backgroundColour_2, c);
        ret.AddToDatabase();
        return ret;
    }

    /// <summary>
    /// Both fields use the select parser with the database; a missing position reads as "$", and a
    /// failure logs an error, clears success and falls back to a Null entry, yet the object is
    /// still created and registered.
    /// </summary>
    public static (bool success, IfcBase result) TryTextStyleForDefinedFontFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        string stringOfItem;
        bool success = true;
        stringOfItem = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TrySelectFromIfcString(stringOfItem, database, out Entry<IfcId> colour_1))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleForDefinedFont {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {stringOfItem}");
            colour_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        stringOfItem = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TrySelectFromIfcString(stringOfItem, database, out Entry<IfcId> backgroundColour_2))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleForDefinedFont {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {stringOfItem}");
            backgroundColour_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        return (success, new IfcTextStyleForDefinedFont(database, id, colour_1, backgroundColour_2));
    }

    public override string ToString() => $"{IfcId.ToIfcString()}= IFCTEXTSTYLEFORDEFINEDFONT({Colour.SelectToIfcString(Database)},{BackgroundColour.SelectToIfcString(Database)});";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Only entries marked as holding a value with a non-null id are reported, and no base
        // references are added here.
        if (Colour.Data == DataEntry.Value && Colour.Value is { IsNull: false })
        {
            {
                yield return Colour.Value;
            }
        }
        if (BackgroundColour.Data == DataEntry.Value && BackgroundColour.Value is { IsNull: false })
        {
            {
                yield return BackgroundColour.Value;
            }
        }
    }

    /// <summary>
    /// Both colour ids and this object's own id are translated through map, and the public
    /// constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id = this.IfcId.IfcIdCopy(map);
        var colour_1 = Colour.IfcIdCopy(map);
        var backgroundColour_2 = BackgroundColour.IfcIdCopy(map);
        new IfcTextStyleForDefinedFont(other, id, colour_1, backgroundColour_2);
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Both entries are compared with Entry's == operator; the content hash is not consulted.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        return item != null 
               && item is IfcTextStyleForDefinedFont item_2 
               && Colour == item_2.Colour 
               && BackgroundColour == item_2.BackgroundColour;
    }

    /// <summary>
    /// Colour goes in before background colour, and this order must stay fixed for hashes to stay
    /// comparable.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2)
    {
        var crc = new Crc32();
        crc.Add(colour_1);
        crc.Add(backgroundColour_2);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Besides both fields, the hash covers the add-on list stored under this object's IfcId, or
    /// null when there is none.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Crc32();
        crc.AddDeepHash(Database, Colour, addOns);
        crc.AddDeepHash(Database, BackgroundColour, addOns);
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns?.TryGetValue(IfcId, out var hashAddOns) == true ? hashAddOns : null, addOns, true));
        return crc.Inverse;
    }

    /// <summary>
    /// Colour is checked first and then background colour, each across the two objects' own
    /// databases; any mismatch returns false before the add-on lists are compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (item is not IfcTextStyleForDefinedFont item_2) return false;
        if (!Database.DeepEquals(Colour, thisAddOns, item_2.Database, item_2.Colour, itemAddOns)) return false;
        if (!Database.DeepEquals(BackgroundColour, thisAddOns, item_2.Database, item_2.BackgroundColour, itemAddOns)) return false;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns?.TryGetValue(IfcId, out var addOns_1) == true ? addOns_1 : null, thisAddOns, item_2.Database, itemAddOns?.TryGetValue(item_2.IfcId, out var addOns_2) == true ? addOns_2 : null, itemAddOns, true);
    }
}
