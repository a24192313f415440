/*
 * Stores an entity with three reference attributes (swept area, position, axis) and one numeric
 * angle, and ties each instance to an IfcDatabase. Objects enter the database in one of three
 * ways. The public constructor adds itself once fully built. Spawn first looks for an existing
 * object with the same content and creates one only when none is found. The string parser builds
 * one on import. ComputeContentHash gives the flat fingerprint used by the constructors and Spawn.
 * SameContent compares stored entries directly, while DeepHash and DeepEquals follow references
 * into the database, including add-on lists kept under this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
/// <summary>
/// Serves as the base of IfcRevolvedAreaSolidTapered, which is why the hash-taking constructor is
/// protected and why the equality methods check ClassId after casting.
/// </summary>
public class IfcRevolvedAreaSolid : IfcSweptAreaSolid // (SUPERTYPE of IfcRevolvedAreaSolidTapered)
{
    // this class has 2 fields
    public readonly Entry<IfcId> Axis;
    /// <summary>
    /// Held as an Entry so a Null value can be stored; it is a plain number and never appears in
    /// ReferencedIfcIds.
    /// </summary>
    public readonly Entry<double> Angle;

    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcRevolvedAreaSolid;
    }

    /// <summary>
    /// The content hash is computed from the four entries before chaining to the protected
    /// constructor, which only stores fields; AddToDatabase here runs after every constructor in
    /// the chain has finished.
    /// </summary>
    public IfcRevolvedAreaSolid(IfcDatabase database, IfcId id,
        Entry<IfcId> sweptArea_1, // IfcProfileDef
        Entry<IfcId> position_2, // IfcAxis2Placement3D
        Entry<IfcId> axis_3, // IfcAxis1Placement
        Entry<double> angle_4) :// IfcPlaneAngleMeasure
        this(database, id,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        ComputeContentHash(sweptArea_1,
        position_2,
        axis_3,
        angle_4))
    {
        // we only want to add the constructed instance as a whole and
        // not if object construction aborts with an exception
        AddToDatabase();
    }

    /// <summary>
    /// Stores fields without touching the database, so Spawn can build a probe with a null database
    /// and the tapered subclass can pass its own hash through without being added half-built.
    /// </summary>
    protected IfcRevolvedAreaSolid(IfcDatabase database, IfcId id,
        Entry<IfcId> sweptArea_1,     // IfcProfileDef
        Entry<IfcId> position_2,     // IfcAxis2Placement3D
        Entry<IfcId> axis_3,     // IfcAxis1Placement
        Entry<double> angle_4,     // IfcPlaneAngleMeasure
        uint contentHash) :
        base(database,
        id,
        sweptArea_1,
        position_2,
        contentHash)
    {
        Axis = axis_3;
        Angle = angle_4;
    }

    public static IfcRevolvedAreaSolid Spawn(IfcDatabase db,
        Entry<IfcId> sweptArea_1, // IfcProfileDef
        Entry<IfcId> position_2, // IfcAxis2Placement3D
        Entry<IfcId> axis_3, // IfcAxis1Placement
        Entry<double> angle_4) // IfcPlaneAngleMeasure
    {
        // One hash value serves both the probe and any newly created object.
        uint cHash = ComputeContentHash(sweptArea_1, position_2, axis_3, angle_4);
        // The probe is built through the protected constructor, so it has no database and no id
        // and is not added; it is passed to ExistingIfcId to find objects with the same content.
        IEnumerable<IfcId> candidates =
            db.ExistingIfcId(new IfcRevolvedAreaSolid(null,
        IfcId.Null,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        cHash));
        // A non-null result is taken as a match; with several matches the lowest id wins, e.g.
        // candidates 17 and 9 return object 9.
        if (candidates != null)
        {
            return (IfcRevolvedAreaSolid)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
        }
        // With no match, the new object takes the id after the current maximum, e.g. 42 when
        // MaxIfcId returns 41, and must be added explicitly because the protected constructor does
        // not add it.
        IfcRevolvedAreaSolid c = new IfcRevolvedAreaSolid(db,
        new IfcId(db.MaxIfcId() + 1),
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        cHash);
        c.AddToDatabase();
        return c;
    }

    /// <summary>
    /// Reads the four attributes by position; an index past the end of data is read as "$", and a
    /// failed parse logs an error, clears construct and substitutes a Null entry so the remaining
    /// attributes are still checked.
    /// </summary>
    public static (bool, IfcBase) TryRevolvedAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid guid,
        List<string> data)
    {
        bool construct = true;
        string nextArg = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> sweptArea_1))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolid " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> position_2))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolid " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> axis_3))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolid " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            axis_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 3 ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<double> angle_4))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolid " + id.ToIfcString() +
                " : Cannot parse Entry<double> from " +
                nextArg);
            angle_4 = new Entry<double>(DataEntry.Null, default);
        }
        // Built through the public constructor, so the object is added to the database even when
        // construct is false; the caller learns of parse failures only from the returned flag.
        return (construct, new IfcRevolvedAreaSolid(database,
        id,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4));
    }

    /// <summary>
    /// Writes the attributes in the same order the parser reads them: swept area, position, axis,
    /// angle.
    /// </summary>
    public override string ToString()
    {
        return this.IfcId.ToIfcString() + "= IFCREVOLVEDAREASOLID(" +
            this.SweptArea.ToIfcString()+ "," +
            this.Position.ToIfcString()+ "," +
            this.Axis.ToIfcString()+ "," +
            this.Angle.ToIfcString()+ ");";
    }

    /// <summary>
    /// Adds the axis id to the base references only when the entry holds a value and that id is not
    /// null; the angle adds nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach(IfcId v in base.ReferencedIfcIds())
            yield return v;
        if(this.Axis.Data == DataEntry.Value)
        {
            if(!this.Axis.Value.IsNull)
                yield return this.Axis.Value;
        }
    }
    /// <summary>
    /// The object's own id and each reference are remapped through map, while Angle is copied
    /// unchanged; the public constructor adds the copy to other, so nothing more is done with it.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id_1 = this.IfcId.IfcIdCopy(map);
        var sweptArea_1 = SweptArea.IfcIdCopy(map);
        var position_2 = Position.IfcIdCopy(map);
        var axis_3 = Axis.IfcIdCopy(map);
        var ret = new IfcRevolvedAreaSolid(other, id_1,
            sweptArea_1, position_2,
            axis_3, Angle);
    }

    /// <summary>
    /// Uses the same test as SameContent; this type has no separate data comparison.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    /// <summary>
    /// Compares the stored entries themselves, not the objects they point to. The cast also accepts
    /// the tapered subclass, so the ClassId check is what keeps a tapered solid from matching a
    /// plain one.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null)
            return false;
        var o = item as IfcRevolvedAreaSolid;
        if (o == null)
            return false;
        if (IfcClassId.IfcRevolvedAreaSolid != o.ClassId())
            return false;
        if (this.SweptArea != o.SweptArea)
            return false;
        if (this.Position != o.Position)
            return false;
        if (this.Axis != o.Axis)
            return false;
        if (this.Angle != o.Angle)
            return false;
        return true;
    }

    /// <summary>
    /// Feeds the four entries into a Crc32 in attribute order; the tapered subclass has its own
    /// five-field version that includes EndSweptArea.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> sweptArea_1,
        Entry<IfcId> position_2,
        Entry<IfcId> axis_3,
        Entry<double> angle_4)
    {
        Crc32 hash = new();
        hash.Add(sweptArea_1);
        hash.Add(position_2);
        hash.Add(axis_3);
        hash.Add(angle_4);
        return hash.Inverse;
    }

    /// <summary>
    /// Always empty for this type, whatever the field values.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike ComputeContentHash, the three references are hashed through AddDeepHash with the
    /// database rather than as stored ids, and the angle as stored. The add-on list found under
    /// this object's id is folded in last, with null passed when the dictionary or key is missing.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 hash = new();
        hash.AddDeepHash(this.Database, this.SweptArea, addOns);
        hash.AddDeepHash(this.Database, this.Position, addOns);
        hash.AddDeepHash(this.Database, this.Axis, addOns);
        hash.Add(this.Angle);
        List<IfcId>? w = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? found) ? found : null;
        hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, w, addOns, true));
        return hash.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash: the references are compared across the two databases through
    /// ImportDeepComparison, the angle directly, and then the add-on lists each side keeps under
    /// its own id; ClassId again excludes the tapered subclass.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null)
            return false;
        var o = item as IfcRevolvedAreaSolid;
        if (o == null)
            return false;
        if (IfcClassId.IfcRevolvedAreaSolid != o.ClassId())
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.SweptArea, thisAddOns, o.Database, o.SweptArea, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Position, thisAddOns, o.Database, o.Position, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Axis, thisAddOns, o.Database, o.Axis, itemAddOns))
            return false;
        if (this.Angle != o.Angle)
            return false;
        // A missing dictionary or missing key yields null for that side.
        List<IfcId>? w = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
        List<IfcId>? x = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
        if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, w, thisAddOns, o.Database, x, itemAddOns, true))
            return false;
        return true;
    }
} // class
} // namespace
