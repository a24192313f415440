/*
 * Represents a positional light source with nine attributes and handles parsing from STEP text,
 * writing back, storing without duplicates, copying between databases and shallow and deep
 * comparison. Spawn probes the database with an unstored instance and reuses the lowest matching
 * id; otherwise it stores a new object under the next id after the current maximum. The public
 * constructor always stores, the protected one never does. A CRC32 content hash of the attributes
 * in declaration order travels with every instance. The class is not sealed, so the comparison
 * methods also check the class id.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {
	
	
/// <summary>
/// Unsealed, so a subclass instance passes the type test in SameContent and DeepEquals; both
/// methods add a class id check to reject it.
/// </summary>
public class IfcLightSourcePositional: IfcLightSource
{
    /// <summary>
    /// The only id attribute this class adds, so it alone is added to references, remapped on copy
    /// and followed in deep comparison.
    /// </summary>
    public readonly Entry<IfcId> Position;
    /// <summary>
    /// Radius and the three attenuation values are plain numbers, copied unchanged and compared
    /// directly.
    /// </summary>
    public readonly Entry<double> Radius;
    public readonly Entry<double> ConstantAttenuation;
    public readonly Entry<double> DistanceAttenuation;
    public readonly Entry<double> QuadricAttenuation;
	
    public override IfcClassId ClassId() { return IfcClassId.IfcLightSourcePositional; }

    #region Constructor
    // Attributes: Name, LightColour, AmbientIntensity, Intensity, Position, Radius, ConstantAttenuation, DistanceAttenuation, QuadricAttenuation
    public IfcLightSourcePositional(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9) : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9,
        ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9))
    {
        // Stores the object only after the protected constructor has set every field; that
        // constructor does not store, which Spawn relies on for its probe.
        AddToDatabase();
    }

    /// <summary>
    /// Takes the hash ready-made, so Spawn can reuse the value it already computed, and it leaves
    /// storing to the caller.
    /// </summary>
    protected IfcLightSourcePositional(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, uint contentHash) : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
    {
        Position = position_5;
        Radius = radius_6;
        ConstantAttenuation = constantAttenuation_7;
        DistanceAttenuation = distanceAttenuation_8;
        QuadricAttenuation = quadricAttenuation_9;
    }
    #endregion

    #region Spawn
    /// <summary>
    /// For example, if matches with ids 7 and 3 are reported, object 3 is returned; if nothing
    /// matches and the highest id is 99, a new object with id 100 is stored and returned.
    /// </summary>
    public static IfcLightSourcePositional Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9) {
        uint c = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9);
        // The probe has no database and a null id and is not stored, so it serves only the lookup.
        var existing = db.ExistingIfcId(new IfcLightSourcePositional(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, c));
        if (existing != null) return (IfcLightSourcePositional)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        var s = new IfcLightSourcePositional(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, c);
        // Needed because the protected constructor does not store.
        s.AddToDatabase();
        return s;
    }
    #endregion

    #region Parser
    /// <summary>
    /// Parses each of the nine strings in order. A failure logs a warning naming this id and the
    /// bad text, stores a Null entry with a default value, sets the flag to false and lets parsing
    /// continue. The public constructor stores the result regardless of the flag.
    /// </summary>
    public static (bool, IfcBase) TryLightSourcePositionalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid GlobalId, List<string> data) {
        string item;
        bool fine = true;

        // Missing trailing attributes are read as "$"; data with seven strings leaves
        // DistanceAttenuation and QuadricAttenuation, at positions 7 and 8, as "$".
        item = 0 < data.Count ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_1)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> lightColour_2)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> ambientIntensity_3)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> intensity_4)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            intensity_4 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> position_5)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
            position_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        item = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> radius_6)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            radius_6 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> constantAttenuation_7)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            constantAttenuation_7 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> distanceAttenuation_8)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            distanceAttenuation_8 = new Entry<double>(DataEntry.Null, 0d);
        }
        item = 8 < data.Count ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(item, out Entry<double> quadricAttenuation_9)) {
            fine = false;
            Messages.Handle(Messages.Type.Warning, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
            quadricAttenuation_9 = new Entry<double>(DataEntry.Null, 0d);
        }
        return (fine, new IfcLightSourcePositional(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9));
    }
    #endregion

    #region ToString
    /// <summary>
    /// Starts with the object's id and the entity keyword, then writes the attributes in the
    /// parser's order, with Name going through the select writer and the database.
    /// </summary>
    public override string ToString()
    {
        return (ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEPOSITIONAL" + "("
            + ImportIO.SelectToIfcString(Name, Database) + "," 
            + ImportIO.ToIfcString(LightColour) + "," 
            + ImportIO.ToIfcString(AmbientIntensity) + "," 
            + ImportIO.ToIfcString(Intensity) + "," 
            + ImportIO.ToIfcString(Position) + "," 
            + ImportIO.ToIfcString(Radius) + "," 
            + ImportIO.ToIfcString(ConstantAttenuation) + "," 
            + ImportIO.ToIfcString(DistanceAttenuation) + "," 
            + ImportIO.ToIfcString(QuadricAttenuation) + ")" + ";");
    }
    #endregion

    #region property references
    /// <summary>
    /// Yields base references first, then Position only if it holds a value with a non-null id.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
        foreach (var item in base.ReferencedIfcIds()) { yield return item; }
        if (Position.Data == DataEntry.Value) { var e = Position.Value; if (!e.IsNull) yield return Position.Value; }
    }
    #endregion

    #region Copy
    /// <summary>
    /// Creates the copy in other through the public constructor, which stores it. The object's id,
    /// Name, LightColour and Position are remapped through map, and the five numbers are passed
    /// unchanged.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id = this.IfcId.IfcIdCopy(map);
        var name_1 = Name.IfcIdCopy(map);
        var lightColour_2 = LightColour.IfcIdCopy(map);
        var position_5 = Position.IfcIdCopy(map);
        new IfcLightSourcePositional(other, id, name_1, lightColour_2, AmbientIntensity, Intensity, position_5, Radius, ConstantAttenuation, DistanceAttenuation, QuadricAttenuation);

    }
    #endregion

    #region Same data and content checks
    public override bool SameData(IIfcBase item) { return this.SameContent(item); }
    public override bool SameContent(IIfcBase item) {
        if (item is null) return false;
        if (!(item is IfcLightSourcePositional other)) return false;
        // Rejects a subclass instance, whose ClassId differs, even though it passed the type test
        // above.
        if (IfcClassId.IfcLightSourcePositional != other.ClassId()) return false;
        return (Name == other.Name 
            && LightColour == other.LightColour 
            && AmbientIntensity == other.AmbientIntensity 
            && Intensity == other.Intensity 
            && Position == other.Position 
            && Radius == other.Radius 
            && ConstantAttenuation == other.ConstantAttenuation 
            && DistanceAttenuation == other.DistanceAttenuation 
            && QuadricAttenuation == other.QuadricAttenuation 
);
    }
    #endregion

    #region Content Hash
    /// <summary>
    /// Runs a CRC32 over all nine entries in declaration order and returns Inverse; the order fixes
    /// the hash value.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9) {
        Crc32 c = new Crc32();
        c.Add(name_1);
        c.Add(lightColour_2);
        c.Add(ambientIntensity_3);
        c.Add(intensity_4);
        c.Add(position_5);
        c.Add(radius_6);
        c.Add(constantAttenuation_7);
        c.Add(distanceAttenuation_8);
        c.Add(quadricAttenuation_9);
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
    /// Hashes in the same order as the content hash, but Name, LightColour and Position go through
    /// AddDeepHash with the database and add-on map. The add-on list registered under this id is
    /// hashed last, and a null map or a missing entry passes a null list.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
        Crc32 c = new Crc32();
        c.AddDeepHash(Database, Name, addOns);
        c.AddDeepHash(Database, LightColour, addOns);
        c.Add(AmbientIntensity);
        c.Add(Intensity);
        c.AddDeepHash(Database, Position, addOns);
        c.Add(Radius);
        c.Add(ConstantAttenuation);
        c.Add(DistanceAttenuation);
        c.Add(QuadricAttenuation);
        var listOnAddOns0 = addOns != null && addOns.TryGetValue(IfcId, out var addOnsList0) ? addOnsList0 : null;
        c.Add(SharedDeepComparison.DeepHashExpressSet(Database, listOnAddOns0, addOns, true));
        return c.Inverse;
    }

    /// <summary>
    /// Stops at the first mismatch. It checks the type and class first, then each attribute in
    /// DeepHash order, comparing ids across the two databases and numbers directly. Last come the
    /// two objects' add-on lists, each looked up by its own id.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
        if (item is null) return false;
        if (!(item is IfcLightSourcePositional other)) return false;
        if (IfcClassId.IfcLightSourcePositional != other.ClassId()) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, other.Database, other.LightColour, itemAddOns)) return false;
        if (AmbientIntensity != other.AmbientIntensity) return false;
        if (Intensity != other.Intensity) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
        if (Radius != other.Radius) return false;
        if (ConstantAttenuation != other.ConstantAttenuation) return false;
        if (DistanceAttenuation != other.DistanceAttenuation) return false;
        if (QuadricAttenuation != other.QuadricAttenuation) return false;
        var listOnAddOnsThis0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnsThisList0) ? addOnsThisList0 : null;
        var listOnAddOnsItem0 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnsItemList0) ? addOnsItemList0 : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, listOnAddOnsThis0, thisAddOns, other.Database, listOnAddOnsItem0, itemAddOns, true);
    }

	#endregion

}
}
