/*
 * Represents a light source entity with ten attributes and moves it between STEP text, an
 * IfcDatabase and other databases. Instances come from three places: parsing a data line, Spawn,
 * which reuses an equal stored object before making a new one, and AddCopyTo. The public
 * constructor stores the object in its database, while the private one does not. A CRC32 content
 * hash over all attributes, computed in one fixed order, is passed to the base class and carried
 * by the probe object Spawn uses to look for duplicates. DeepHash and DeepEquals walk the same
 * order, but they also follow referenced objects and add-on lists.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {
	
	
/// <summary>
/// Sealed, so SameContent and DeepEquals need only the type test and no class id check, unlike the
/// positional light source.
/// </summary>
public  sealed class IfcLightSourceGoniometric: IfcLightSource
{
    /// <summary>
    /// Holds an object id; with ColourAppearance and LightDistributionDataSource it is one of the
    /// three id attributes this class adds to references, copy remapping and deep comparison.
    /// </summary>
    public readonly Entry<IfcId> Position;
    public readonly Entry<IfcId> ColourAppearance;
    /// <summary>
    /// Plain numbers: ColourTemperature and LuminousFlux are passed unchanged by AddCopyTo and
    /// compared directly in DeepEquals rather than followed.
    /// </summary>
    public readonly Entry<double> ColourTemperature;
    public readonly Entry<double> LuminousFlux;
    /// <summary>
    /// Hashed as its entry kind byte, followed by the enum value as a byte only when the entry
    /// holds a value.
    /// </summary>
    public readonly Entry<IfcLightEmissionSourceEnum> LightEmissionSource;
    public readonly Entry<IfcId> LightDistributionDataSource;
	
    public override IfcClassId ClassId() { return IfcClassId.IfcLightSourceGoniometric; }

    #region Constructor
    // Attributes: Name, LightColour, AmbientIntensity, Intensity, Position, ColourAppearance, ColourTemperature, LuminousFlux, LightEmissionSource, LightDistributionDataSource
    public IfcLightSourceGoniometric(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10) : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10,
        ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10))
    {
        // Runs after the private constructor has set every field, so the stored object is
        // complete; the private constructor alone never stores, which lets Spawn build an unstored
        // probe.
        AddToDatabase();
    }

    private IfcLightSourceGoniometric(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10, uint contentHash) : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
    {
        Position = position_5;
        ColourAppearance = colourAppearance_6;
        ColourTemperature = colourTemperature_7;
        LuminousFlux = luminousFlux_8;
        LightEmissionSource = lightEmissionSource_9;
        LightDistributionDataSource = lightDistributionDataSource_10;
    }
    #endregion

    #region Spawn
    /// <summary>
    /// Returns an existing equal object or a newly stored one. For example, if the database reports
    /// matches with ids 12 and 40, the lowest, 12, is fetched and returned; if nothing matches and
    /// the highest id in use is 57, the new object gets id 58.
    /// </summary>
    public static IfcLightSourceGoniometric Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10) {
        uint c = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10);
        // Probe with no database and a null id, built through the private constructor so it is not
        // stored; it only carries the attributes and the precomputed hash into the lookup.
        var existing = db.ExistingIfcId(new IfcLightSourceGoniometric(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10, c));
        if (existing != null) return (IfcLightSourceGoniometric)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        var s = new IfcLightSourceGoniometric(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10, c);
        // The explicit store is needed because the private constructor used here does not call
        // AddToDatabase.
        s.AddToDatabase();
        return s;
    }
    #endregion

    #region Parser
    /// <summary>
    /// Reads the attributes in positional order, one string per attribute. A parse failure logs a
    /// warning naming this id and the bad text, puts a Null entry with a default value in that
    /// slot, clears the returned flag and moves on, so one bad attribute never stops the rest. The
    /// object is built with the public constructor and is therefore stored in the database even
    /// when the flag is false.
    /// </summary>
    public static (bool, IfcBase) TryLightSourceGoniometricFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid GlobalId, List<string> data) {
        string item;
        bool fine = true;

        // Positions past the end of data are read as "$", the STEP mark for an unset value; with
        // only eight strings, attributes 8 and 9 both get "$".
        item = 0 < data.Count ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_1)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> lightColour_2)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> ambientIntensity_3)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> intensity_4)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            intensity_4 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> position_5)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            position_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> colourAppearance_6)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            colourAppearance_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> colourTemperature_7)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            colourTemperature_7 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> luminousFlux_8)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            luminousFlux_8 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 8 < data.Count ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcLightEmissionSourceEnum> from " + item);
            lightEmissionSource_9 = new Entry<IfcLightEmissionSourceEnum>(DataEntry.Null, IfcLightEmissionSourceEnum.NULL);
        }
        item = 9 < data.Count ? data[9] : "$";
        // This attribute is parsed as a select and, unlike the other nine, gets the database
        // passed in for that.
        if (!ImportIO.TrySelectFromIfcString(item, database, out Entry<IfcId> lightDistributionDataSource_10)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item);
            lightDistributionDataSource_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        return (fine, new IfcLightSourceGoniometric(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10));
    }
    #endregion

    #region ToString
    /// <summary>
    /// Writes the attributes in the same order the parser reads them, so position n in the parser's
    /// data maps to the nth value here; Name and LightDistributionDataSource go through the select
    /// writer together with the database.
    /// </summary>
    public override string ToString()
    {
        return (ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEGONIOMETRIC" + "("
            + ImportIO.SelectToIfcString(Name, Database) + "," 
            + ImportIO.ToIfcString(LightColour) + "," 
            + ImportIO.ToIfcString(AmbientIntensity) + "," 
            + ImportIO.ToIfcString(Intensity) + "," 
            + ImportIO.ToIfcString(Position) + "," 
            + ImportIO.ToIfcString(ColourAppearance) + "," 
            + ImportIO.ToIfcString(ColourTemperature) + "," 
            + ImportIO.ToIfcString(LuminousFlux) + "," 
            + ImportIO.ToIfcString(LightEmissionSource) + "," 
            + ImportIO.SelectToIfcString(LightDistributionDataSource, Database) + ")" + ";");
    }
    #endregion

    #region property references
    /// <summary>
    /// Yields the base class references first, then each of this class's three id attributes whose
    /// entry holds a value with a non-null id; unset entries and null ids are skipped.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
        foreach (var item in base.ReferencedIfcIds()) { yield return item; }
        if (Position.Data == DataEntry.Value) { var e = Position.Value; if (!e.IsNull) yield return Position.Value; }
        if (ColourAppearance.Data == DataEntry.Value) { var e = ColourAppearance.Value; if (!e.IsNull) yield return ColourAppearance.Value; }
        if (LightDistributionDataSource.Data == DataEntry.Value) { var e = LightDistributionDataSource.Value; if (!e.IsNull) yield return LightDistributionDataSource.Value; }
    }
    #endregion

    #region Copy
    /// <summary>
    /// Builds the copy in other with the public constructor, so it is stored there. Every id,
    /// including the object's own, is translated through map, while the four doubles and the enum
    /// are passed over unchanged.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id = this.IfcId.IfcIdCopy(map);
        var name_1 = Name.IfcIdCopy(map);
        var lightColour_2 = LightColour.IfcIdCopy(map);
        var position_5 = Position.IfcIdCopy(map);
        var colourAppearance_6 = ColourAppearance.IfcIdCopy(map);
        var lightDistributionDataSource_10 = LightDistributionDataSource.IfcIdCopy(map);
        new IfcLightSourceGoniometric(other, id, name_1, lightColour_2, AmbientIntensity, Intensity, position_5, colourAppearance_6, ColourTemperature, LuminousFlux, LightEmissionSource, lightDistributionDataSource_10);

    }
    #endregion

    #region Same data and content checks
    public override bool SameData(IIfcBase item) { return this.SameContent(item); }
    /// <summary>
    /// Compares all ten attributes entry by entry, base ones included; SameData uses exactly this
    /// test.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
        if (item is null) return false;
        if (!(item is IfcLightSourceGoniometric other)) return false;
        return (Name == other.Name 
            && LightColour == other.LightColour 
            && AmbientIntensity == other.AmbientIntensity 
            && Intensity == other.Intensity 
            && Position == other.Position 
            && ColourAppearance == other.ColourAppearance 
            && ColourTemperature == other.ColourTemperature 
            && LuminousFlux == other.LuminousFlux 
            && LightEmissionSource == other.LightEmissionSource 
            && LightDistributionDataSource == other.LightDistributionDataSource 
);
    }
    #endregion

    #region Content Hash
    /// <summary>
    /// Feeds the attributes into one CRC32 in declaration order and returns Inverse; changing that
    /// order changes every hash this method produces.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10) {
        Crc32 c = new Crc32();
        c.Add(name_1);
        c.Add(lightColour_2);
        c.Add(ambientIntensity_3);
        c.Add(intensity_4);
        c.Add(position_5);
        c.Add(colourAppearance_6);
        c.Add(colourTemperature_7);
        c.Add(luminousFlux_8);
        // The enum is added as its kind byte, and the value byte follows only when it is set, so
        // an unset enum contributes a single byte.
        c.Add((byte)lightEmissionSource_9.Data);
        if (lightEmissionSource_9.Data == DataEntry.Value) c.Add((byte)lightEmissionSource_9.Value);
        c.Add(lightDistributionDataSource_10);
        return c.Inverse;
    }
    #endregion

    #region Add-On

	#region AddOnTo
    /// <summary>
    /// Reports no object this one is an add-on to.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
    #endregion

    /// <summary>
    /// Hashes in the same attribute order as ComputeContentHash, but the id attributes go through
    /// AddDeepHash with the database and add-on map instead of being added directly. The add-on
    /// list registered under this object's id is hashed last.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
        Crc32 c = new Crc32();
        c.AddDeepHash(Database, Name, addOns);
        c.AddDeepHash(Database, LightColour, addOns);
        c.Add(AmbientIntensity);
        c.Add(Intensity);
        c.AddDeepHash(Database, Position, addOns);
        c.AddDeepHash(Database, ColourAppearance, addOns);
        c.Add(ColourTemperature);
        c.Add(LuminousFlux);
        c.Add((byte)LightEmissionSource.Data);
        if (LightEmissionSource.Data == DataEntry.Value) c.Add((byte)LightEmissionSource.Value);
        c.AddDeepHash(Database, LightDistributionDataSource, addOns);
        // With a null map or no entry for this id, a null list is passed to DeepHashExpressSet.
        var listOnAddOns0 = addOns != null && addOns.TryGetValue(IfcId, out var addOnsList0) ? addOnsList0 : null;
        c.Add(SharedDeepComparison.DeepHashExpressSet(Database, listOnAddOns0, addOns, true));
        return c.Inverse;
    }

    /// <summary>
    /// Checks attributes in the DeepHash order and stops at the first difference. Ids are compared
    /// through ImportDeepComparison across the two databases, and numbers and the enum are compared
    /// directly. Finally the add-on lists of both objects, each looked up by its own id, are
    /// compared by DeepEqualsExpressSet.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
        if (item is null) return false;
        if (!(item is IfcLightSourceGoniometric other)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, other.Database, other.LightColour, itemAddOns)) return false;
        if (AmbientIntensity != other.AmbientIntensity) return false;
        if (Intensity != other.Intensity) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ColourAppearance, thisAddOns, other.Database, other.ColourAppearance, itemAddOns)) return false;
        if (ColourTemperature != other.ColourTemperature) return false;
        if (LuminousFlux != other.LuminousFlux) return false;
        if (LightEmissionSource != other.LightEmissionSource) return false;
        if (!ImportDeepComparison.DeepEquals(Database, LightDistributionDataSource, thisAddOns, other.Database, other.LightDistributionDataSource, itemAddOns)) return false;
        var listOnAddOnsThis0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnsThisList0) ? addOnsThisList0 : null;
        var listOnAddOnsItem0 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnsItemList0) ? addOnsItemList0 : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, listOnAddOnsThis0, thisAddOns, other.Database, listOnAddOnsItem0, itemAddOns, true);
    }

	#endregion

}
}
