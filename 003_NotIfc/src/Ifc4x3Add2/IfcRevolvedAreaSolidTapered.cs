/*
 * Extends the revolved solid with a fifth reference, an end swept area, and repeats each per-type
 * operation so the extra field takes part in hashing, comparison, parsing, output, copying and
 * reference listing. Construction follows the base pattern. The private constructor only stores
 * fields and forwards a five-field content hash to the base's protected constructor. In this file
 * only the public constructor and Spawn call AddToDatabase. Because the class is sealed, its
 * equality methods need no ClassId check after the cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcRevolvedAreaSolidTapered : IfcRevolvedAreaSolid
{
    // this class has 1 field
    public readonly Entry<IfcId> EndSweptArea;

    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcRevolvedAreaSolidTapered;
    }

    /// <summary>
    /// The hash includes EndSweptArea, unlike the base class's four-field hash, and AddToDatabase
    /// runs only after both constructor bodies have finished.
    /// </summary>
    public IfcRevolvedAreaSolidTapered(IfcDatabase database, IfcId id,
        Entry<IfcId> sweptArea_1, // IfcProfileDef
        Entry<IfcId> position_2, // IfcAxis2Placement3D
        Entry<IfcId> axis_3, // IfcAxis1Placement
        Entry<double> angle_4, // IfcPlaneAngleMeasure
        Entry<IfcId> endSweptArea_5) :// IfcProfileDef
        this(database, id,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        endSweptArea_5,
        ComputeContentHash(sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        endSweptArea_5))
    {
        // we only want to add the constructed instance as a whole and
        // not if object construction aborts with an exception
        AddToDatabase();
    }

    /// <summary>
    /// The base protected constructor receives this hash instead of computing its own. Neither
    /// constructor adds to the database, which lets Spawn build an unregistered probe with a null
    /// database.
    /// </summary>
    IfcRevolvedAreaSolidTapered(IfcDatabase database, IfcId id,
        Entry<IfcId> sweptArea_1,     // IfcProfileDef
        Entry<IfcId> position_2,     // IfcAxis2Placement3D
        Entry<IfcId> axis_3,     // IfcAxis1Placement
        Entry<double> angle_4,     // IfcPlaneAngleMeasure
        Entry<IfcId> endSweptArea_5,     // IfcProfileDef
        uint contentHash) :
        base(database,
        id,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        contentHash)
    {
        EndSweptArea = endSweptArea_5;
    }

    public static IfcRevolvedAreaSolidTapered Spawn(IfcDatabase db,
        Entry<IfcId> sweptArea_1, // IfcProfileDef
        Entry<IfcId> position_2, // IfcAxis2Placement3D
        Entry<IfcId> axis_3, // IfcAxis1Placement
        Entry<double> angle_4, // IfcPlaneAngleMeasure
        Entry<IfcId> endSweptArea_5) // IfcProfileDef
    {
        // Uses this class's five-field hash; the base's ComputeContentHash is private and cannot
        // be reached from here.
        uint cHash = ComputeContentHash(sweptArea_1, position_2, axis_3, angle_4, endSweptArea_5);
        // The probe holds no database and IfcId.Null, and is only handed to ExistingIfcId for the
        // lookup.
        IEnumerable<IfcId> candidates =
            db.ExistingIfcId(new IfcRevolvedAreaSolidTapered(null,
        IfcId.Null,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        endSweptArea_5,
        cHash));
        // Several matches resolve to the smallest id, e.g. ids 30 and 12 give object 12, which is
        // cast back to this type.
        if (candidates != null)
        {
            return (IfcRevolvedAreaSolidTapered)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
        }
        // Otherwise the id after the maximum is used, e.g. 8 when MaxIfcId returns 7; the private
        // constructor makes the explicit AddToDatabase below necessary.
        IfcRevolvedAreaSolidTapered c = new IfcRevolvedAreaSolidTapered(db,
        new IfcId(db.MaxIfcId() + 1),
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        endSweptArea_5,
        cHash);
        c.AddToDatabase();
        return c;
    }

    /// <summary>
    /// Reads up to five arguments by position; any index past the end of data is treated as "$", so
    /// a list of three strings leaves both angle and end swept area to be parsed from "$".
    /// </summary>
    public static (bool, IfcBase) TryRevolvedAreaSolidTaperedFromIfcString(IfcDatabase database, IfcId id, QGuid guid,
        List<string> data)
    {
        bool construct = true;
        string nextArg = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> sweptArea_1))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolidTapered " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> position_2))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolidTapered " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> axis_3))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolidTapered " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            axis_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 3 ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<double> angle_4))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolidTapered " + id.ToIfcString() +
                " : Cannot parse Entry<double> from " +
                nextArg);
            angle_4 = new Entry<double>(DataEntry.Null, default);
        }
        // The fifth argument is the one the base parser does not read; a failure here marks the
        // result as not constructed, just like the others.
        nextArg = data.Count > 4 ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> endSweptArea_5))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRevolvedAreaSolidTapered " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            endSweptArea_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        // Built through the public constructor and added to the database regardless of construct,
        // with Null entries in place of failed attributes.
        return (construct, new IfcRevolvedAreaSolidTapered(database,
        id,
        sweptArea_1,
        position_2,
        axis_3,
        angle_4,
        endSweptArea_5));
    }

    /// <summary>
    /// Appends EndSweptArea as the fifth value after the four base attributes, in the same order
    /// the parser reads them.
    /// </summary>
    public override string ToString()
    {
        return this.IfcId.ToIfcString() + "= IFCREVOLVEDAREASOLIDTAPERED(" +
            this.SweptArea.ToIfcString()+ "," +
            this.Position.ToIfcString()+ "," +
            this.Axis.ToIfcString()+ "," +
            this.Angle.ToIfcString()+ "," +
            this.EndSweptArea.ToIfcString()+ ");";
    }

    /// <summary>
    /// Extends the base list, which already includes Axis, with the end swept area id when that
    /// entry holds a non-null value.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach(IfcId v in base.ReferencedIfcIds())
            yield return v;
        if(this.EndSweptArea.Data == DataEntry.Value)
        {
            if(!this.EndSweptArea.Value.IsNull)
                yield return this.EndSweptArea.Value;
        }
    }
    /// <summary>
    /// EndSweptArea is remapped through map like the other references, Angle is copied as is, and
    /// the public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id_1 = this.IfcId.IfcIdCopy(map);
        var sweptArea_1 = SweptArea.IfcIdCopy(map);
        var position_2 = Position.IfcIdCopy(map);
        var axis_3 = Axis.IfcIdCopy(map);
        var endSweptArea_5 = EndSweptArea.IfcIdCopy(map);
        var ret = new IfcRevolvedAreaSolidTapered(other, id_1,
            sweptArea_1, position_2,
            axis_3, Angle,
            endSweptArea_5);
    }

    /// <summary>
    /// Uses the same test as SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    /// <summary>
    /// Compares the five stored entries directly; since the class is sealed, a successful cast
    /// already guarantees the exact type.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null)
            return false;
        var o = item as IfcRevolvedAreaSolidTapered;
        if (o == null)
            return false;
        if (this.SweptArea != o.SweptArea)
            return false;
        if (this.Position != o.Position)
            return false;
        if (this.Axis != o.Axis)
            return false;
        if (this.Angle != o.Angle)
            return false;
        if (this.EndSweptArea != o.EndSweptArea)
            return false;
        return true;
    }

    /// <summary>
    /// Hashes the four base entries in the base order and then EndSweptArea; reordering the calls
    /// changes the values this produces.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> sweptArea_1,
        Entry<IfcId> position_2,
        Entry<IfcId> axis_3,
        Entry<double> angle_4,
        Entry<IfcId> endSweptArea_5)
    {
        Crc32 hash = new();
        hash.Add(sweptArea_1);
        hash.Add(position_2);
        hash.Add(axis_3);
        hash.Add(angle_4);
        hash.Add(endSweptArea_5);
        return hash.Inverse;
    }

    /// <summary>
    /// Always empty for this type.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// EndSweptArea is hashed through the database like the other references, after the angle; the
    /// add-on list under this object's id is added last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 hash = new();
        hash.AddDeepHash(this.Database, this.SweptArea, addOns);
        hash.AddDeepHash(this.Database, this.Position, addOns);
        hash.AddDeepHash(this.Database, this.Axis, addOns);
        hash.Add(this.Angle);
        hash.AddDeepHash(this.Database, this.EndSweptArea, addOns);
        List<IfcId>? w = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? found) ? found : null;
        hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, w, addOns, true));
        return hash.Inverse;
    }

    /// <summary>
    /// Follows the same sequence as the base DeepEquals, with EndSweptArea compared through the
    /// databases after the angle; no ClassId check is needed because the cast succeeds only for
    /// this sealed type.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null)
            return false;
        var o = item as IfcRevolvedAreaSolidTapered;
        if (o == null)
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.SweptArea, thisAddOns, o.Database, o.SweptArea, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Position, thisAddOns, o.Database, o.Position, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Axis, thisAddOns, o.Database, o.Axis, itemAddOns))
            return false;
        if (this.Angle != o.Angle)
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.EndSweptArea, thisAddOns, o.Database, o.EndSweptArea, itemAddOns))
            return false;
        // Each side's add-on list is looked up under its own object's id, and is null when absent.
        List<IfcId>? w = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
        List<IfcId>? x = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
        if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, w, thisAddOns, o.Database, x, itemAddOns, true))
            return false;
        return true;
    }
} // class
} // namespace
