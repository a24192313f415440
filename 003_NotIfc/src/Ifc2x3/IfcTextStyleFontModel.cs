/*
 * Describes a font by a name, a list of font family ids and four single-id attributes, and ties it
 * to an IfcDatabase for creation, parsing, writing, copying and comparison. Objects join a
 * database either through the public constructor, which hashes the content and registers itself,
 * or through Spawn, which first probes for an equal object and reuses it. The parser turns
 * positional strings into field entries and passes them to the public constructor, ToString writes
 * the fields back in the same order, and AddCopyTo remaps every id into another database.
 * SameContent compares fields directly, while DeepHash and DeepEquals go through the database and
 * the per-object add-on lists.
 */
#nullable disable
namespace NotIfc.Ifc2x3;

using System;
using System.Collections.ObjectModel;
using NotIfc;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

public sealed class IfcTextStyleFontModel : IfcPreDefinedTextFont
{
    public override IfcClassId ClassId() => IfcClassId.IfcTextStyleFontModel;

    /// <summary>
    /// Holds a list of ids rather than one id, so it is the only field compared with ContentEquals
    /// and the only one whose references are walked item by item.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> FontFamily;
    public readonly Entry<IfcId> FontStyle;
    public readonly Entry<IfcId> FontVariant;
    public readonly Entry<IfcId> FontWeight;
    /// <summary>
    /// Read through the select parser with the database, unlike the other single-id fields.
    /// </summary>
    public readonly Entry<IfcId> FontSize;

    /// <summary>
    /// The hash is computed before the base constructor runs so the base receives it, and every
    /// object built here is registered at once, including those made by the parser and by
    /// AddCopyTo.
    /// </summary>
    public IfcTextStyleFontModel(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6) : this(database, id, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, ComputeContentHash(name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Builds without registering; Spawn uses it both for a detached lookup probe and for the new
    /// object it then registers itself.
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

    public static IfcTextStyleFontModel Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
    {
        var c = ComputeContentHash(name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6);
        // The probe has a null database and IfcId.Null and is never added anywhere; it only
        // carries the fields and hash that ExistingIfcId matches against.
        var existing = db.ExistingIfcId(new IfcTextStyleFontModel(null, IfcId.Null, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, c));
        // With several matches the smallest id wins, so repeated calls with equal content return
        // the same object; matches 12 and 7 give object 7.
        if (existing != null)
            return (IfcTextStyleFontModel)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        // The new id is one past the current maximum, so a maximum of 41 yields 42.
        var ret = new IfcTextStyleFontModel(db, new(db.MaxIfcId() + 1), name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, c);
        ret.AddToDatabase();
        return ret;
    }

    /// <summary>
    /// Reads fields by position, treating a missing position as "$"; each field that fails to parse
    /// logs an error, clears success and falls back to a Null entry, so an object is still built
    /// and registered even when success is false.
    /// </summary>
    public static (bool success, IfcBase result) TryTextStyleFontModelFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        string stringOfItem;
        bool success = true;
        stringOfItem = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(stringOfItem, out Entry<IfcId> name_1))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleFontModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {stringOfItem}");
            name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        stringOfItem = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(stringOfItem, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fontFamily_2))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleFontModel {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {stringOfItem}");
            // The family fallback uses an empty id collection, matching the field's list type,
            // instead of IfcId.Null.
            fontFamily_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        stringOfItem = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(stringOfItem, out Entry<IfcId> fontStyle_3))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleFontModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {stringOfItem}");
            fontStyle_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        stringOfItem = data.Count > 3 ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(stringOfItem, out Entry<IfcId> fontVariant_4))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleFontModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {stringOfItem}");
            fontVariant_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        stringOfItem = data.Count > 4 ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(stringOfItem, out Entry<IfcId> fontWeight_5))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleFontModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {stringOfItem}");
            fontWeight_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        stringOfItem = data.Count > 5 ? data[5] : "$";
        // Font size goes through the select parser, which also receives the database.
        if (!ImportIO.TrySelectFromIfcString(stringOfItem, database, out Entry<IfcId> fontSize_6))
        {
            success = false;
            Messages.Handle(Messages.Type.Error, $"IfcTextStyleFontModel {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {stringOfItem}");
            fontSize_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        return (success, new IfcTextStyleFontModel(database, id, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6));
    }

    /// <summary>
    /// Fields are written in the same order the parser reads them.
    /// </summary>
    public override string ToString() => $"{IfcId.ToIfcString()}= IFCTEXTSTYLEFONTMODEL({Name.SelectToIfcString(Database)},{FontFamily.SelectToIfcString(Database)},{FontStyle.SelectToIfcString(Database)},{FontVariant.SelectToIfcString(Database)},{FontWeight.SelectToIfcString(Database)},{FontSize.SelectToIfcString(Database)});";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Base references come first, then each non-null id from a field whose entry is marked as
        // holding a value; entries marked otherwise add nothing.
        foreach (var id in base.ReferencedIfcIds())
            yield return id;
        if (FontFamily.Data == DataEntry.Value && FontFamily.Value != null)
        {
            // Null ids inside the family list are skipped one by one.
            foreach (var id in FontFamily.Value.Where(id => !id.IsNull))
                yield return id;
        }
        if (FontStyle.Data == DataEntry.Value && FontStyle.Value is { IsNull: false })
        {
            {
                yield return FontStyle.Value;
            }
        }
        if (FontVariant.Data == DataEntry.Value && FontVariant.Value is { IsNull: false })
        {
            {
                yield return FontVariant.Value;
            }
        }
        if (FontWeight.Data == DataEntry.Value && FontWeight.Value is { IsNull: false })
        {
            {
                yield return FontWeight.Value;
            }
        }
        if (FontSize.Data == DataEntry.Value && FontSize.Value is { IsNull: false })
        {
            {
                yield return FontSize.Value;
            }
        }
    }

    /// <summary>
    /// Every id, this object's own included, is translated through map before the copy is built,
    /// and the public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id = this.IfcId.IfcIdCopy(map);
        var name_1 = Name.IfcIdCopy(map);
        var fontFamily_2 = FontFamily.IfcIdCopy(map);
        var fontStyle_3 = FontStyle.IfcIdCopy(map);
        var fontVariant_4 = FontVariant.IfcIdCopy(map);
        var fontWeight_5 = FontWeight.IfcIdCopy(map);
        var fontSize_6 = FontSize.IfcIdCopy(map);
        new IfcTextStyleFontModel(other, id, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6);
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// FontFamily, the only collection field, uses ContentEquals; the other entries use Entry's ==
    /// operator.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        return item != null 
               && item is IfcTextStyleFontModel item_2 
               && Name == item_2.Name 
               && FontFamily.ContentEquals(item_2.FontFamily) 
               && FontStyle == item_2.FontStyle 
               && FontVariant == item_2.FontVariant 
               && FontWeight == item_2.FontWeight 
               && FontSize == item_2.FontSize;
    }

    /// <summary>
    /// Folds all six fields, the name included, into one CRC in a fixed order, which must stay the
    /// same for stored hashes to stay comparable.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
    {
        var crc = new Crc32();
        crc.Add(name_1);
        crc.Add(fontFamily_2);
        crc.Add(fontStyle_3);
        crc.Add(fontVariant_4);
        crc.Add(fontWeight_5);
        crc.Add(fontSize_6);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// After the six fields, the hash also covers the add-on list recorded under this object's
    /// IfcId, or null when addOns is null or has no entry for it.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Crc32();
        crc.AddDeepHash(Database, Name, addOns);
        crc.AddDeepHash(Database, FontFamily, addOns);
        crc.AddDeepHash(Database, FontStyle, addOns);
        crc.AddDeepHash(Database, FontVariant, addOns);
        crc.AddDeepHash(Database, FontWeight, addOns);
        crc.AddDeepHash(Database, FontSize, addOns);
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns?.TryGetValue(IfcId, out var hashAddOns) == true ? hashAddOns : null, addOns, true));
        return crc.Inverse;
    }

    /// <summary>
    /// Fields are checked in the same order as in DeepHash, each across the two objects' own
    /// databases, and the first mismatch returns false; only when all match are the two add-on
    /// lists compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (item is not IfcTextStyleFontModel item_2) return false;
        if (!Database.DeepEquals(Name, thisAddOns, item_2.Database, item_2.Name, itemAddOns)) return false;
        if (!Database.DeepEquals(FontFamily, thisAddOns, item_2.Database, item_2.FontFamily, itemAddOns)) return false;
        if (!Database.DeepEquals(FontStyle, thisAddOns, item_2.Database, item_2.FontStyle, itemAddOns)) return false;
        if (!Database.DeepEquals(FontVariant, thisAddOns, item_2.Database, item_2.FontVariant, itemAddOns)) return false;
        if (!Database.DeepEquals(FontWeight, thisAddOns, item_2.Database, item_2.FontWeight, itemAddOns)) return false;
        if (!Database.DeepEquals(FontSize, thisAddOns, item_2.Database, item_2.FontSize, itemAddOns)) return false;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns?.TryGetValue(IfcId, out var addOns_1) == true ? addOns_1 : null, thisAddOns, item_2.Database, itemAddOns?.TryGetValue(item_2.IfcId, out var addOns_2) == true ? addOns_2 : null, itemAddOns, true);
    }
}
