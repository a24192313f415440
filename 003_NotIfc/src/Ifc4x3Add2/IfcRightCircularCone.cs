/*
 * Stores an entity with one placement reference and two numeric values, height and bottom radius,
 * and connects it to an IfcDatabase. The private constructor stores fields, the public constructor
 * adds the finished object, and Spawn reuses an existing object with matching content before
 * creating a new one. Because both numbers are plain values, only Position contributes references,
 * is remapped when copying, and is hashed or compared through the database. Height and
 * BottomRadius are used as stored throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcRightCircularCone : IfcCsgPrimitive3D
{
    // this class has 2 fields
    public readonly Entry<double> Height;
    /// <summary>
    /// Like Height, a plain number entry; it is left as a Null entry when the parser cannot read
    /// it.
    /// </summary>
    public readonly Entry<double> BottomRadius;

    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcRightCircularCone;
    }

    /// <summary>
    /// Hashes Position, Height and BottomRadius before chaining, then adds itself once the private
    /// constructor has stored them.
    /// </summary>
    public IfcRightCircularCone(IfcDatabase database, IfcId id,
        Entry<IfcId> position_1, // IfcAxis2Placement3D
        Entry<double> height_2, // IfcPositiveLengthMeasure
        Entry<double> bottomRadius_3) :// IfcPositiveLengthMeasure
        this(database, id,
        position_1,
        height_2,
        bottomRadius_3,
        ComputeContentHash(position_1,
        height_2,
        bottomRadius_3))
    {
        // we only want to add the constructed instance as a whole and
        // not if object construction aborts with an exception
        AddToDatabase();
    }

    /// <summary>
    /// Does not add to the database, so Spawn can use it to build a probe with a null database and
    /// IfcId.Null.
    /// </summary>
    IfcRightCircularCone(IfcDatabase database, IfcId id,
        Entry<IfcId> position_1,     // IfcAxis2Placement3D
        Entry<double> height_2,     // IfcPositiveLengthMeasure
        Entry<double> bottomRadius_3,     // IfcPositiveLengthMeasure
        uint contentHash) :
        base(database,
        id,
        position_1,
        contentHash)
    {
        Height = height_2;
        BottomRadius = bottomRadius_3;
    }

    public static IfcRightCircularCone Spawn(IfcDatabase db,
        Entry<IfcId> position_1, // IfcAxis2Placement3D
        Entry<double> height_2, // IfcPositiveLengthMeasure
        Entry<double> bottomRadius_3) // IfcPositiveLengthMeasure
    {
        // One hash value serves both the probe and any new object.
        uint cHash = ComputeContentHash(position_1, height_2, bottomRadius_3);
        IEnumerable<IfcId> candidates =
            db.ExistingIfcId(new IfcRightCircularCone(null,
        IfcId.Null,
        position_1,
        height_2,
        bottomRadius_3,
        cHash));
        // When matches exist the lowest id is returned, e.g. ids 5 and 3 give object 3.
        if (candidates != null)
        {
            return (IfcRightCircularCone)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
        }
        // With no match, the id is one past the database maximum, e.g. 10 when MaxIfcId returns 9,
        // and the object is added explicitly.
        IfcRightCircularCone c = new IfcRightCircularCone(db,
        new IfcId(db.MaxIfcId() + 1),
        position_1,
        height_2,
        bottomRadius_3,
        cHash);
        c.AddToDatabase();
        return c;
    }

    /// <summary>
    /// Reads three positional arguments, each defaulting to "$" when data is shorter; a failed
    /// parse logs an error, sets the flag to false and leaves a Null entry.
    /// </summary>
    public static (bool, IfcBase) TryRightCircularConeFromIfcString(IfcDatabase database, IfcId id, QGuid guid,
        List<string> data)
    {
        bool construct = true;
        string nextArg = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<IfcId> position_1))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRightCircularCone " + id.ToIfcString() +
                " : Cannot parse Entry<IfcId> from " +
                nextArg);
            position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        nextArg = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<double> height_2))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRightCircularCone " + id.ToIfcString() +
                " : Cannot parse Entry<double> from " +
                nextArg);
            height_2 = new Entry<double>(DataEntry.Null, default);
        }
        nextArg = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(nextArg, out Entry<double> bottomRadius_3))
        {
            construct = false;
            Messages.Handle(Messages.Type.Error, "IfcRightCircularCone " + id.ToIfcString() +
                " : Cannot parse Entry<double> from " +
                nextArg);
            bottomRadius_3 = new Entry<double>(DataEntry.Null, default);
        }
        // The object is constructed and registered through the public constructor even when a
        // parse failed.
        return (construct, new IfcRightCircularCone(database,
        id,
        position_1,
        height_2,
        bottomRadius_3));
    }

    /// <summary>
    /// Writes Position, Height and BottomRadius in that order, matching the parse order.
    /// </summary>
    public override string ToString()
    {
        return this.IfcId.ToIfcString() + "= IFCRIGHTCIRCULARCONE(" +
            this.Position.ToIfcString()+ "," +
            this.Height.ToIfcString()+ "," +
            this.BottomRadius.ToIfcString()+ ");";
    }

    /// <summary>
    /// Height and BottomRadius are numbers, so the base references are the whole list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Only the id and Position need remapping; the two numbers are copied as is, and the public
    /// constructor adds the copy to other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id_1 = this.IfcId.IfcIdCopy(map);
        var position_1 = Position.IfcIdCopy(map);
        var ret = new IfcRightCircularCone(other, id_1,
            position_1, Height,
            BottomRadius);
    }

    /// <summary>
    /// Uses the same test as SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    /// <summary>
    /// Compares Position as a stored entry and the two numbers directly; the sealed class makes the
    /// cast an exact type check.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null)
            return false;
        var o = item as IfcRightCircularCone;
        if (o == null)
            return false;
        if (this.Position != o.Position)
            return false;
        if (this.Height != o.Height)
            return false;
        if (this.BottomRadius != o.BottomRadius)
            return false;
        return true;
    }

    /// <summary>
    /// Builds a fingerprint over the three entries in attribute order, used by the public
    /// constructor and by Spawn's lookup.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> position_1,
        Entry<double> height_2,
        Entry<double> bottomRadius_3)
    {
        Crc32 hash = new();
        hash.Add(position_1);
        hash.Add(height_2);
        hash.Add(bottomRadius_3);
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
    /// Only Position is hashed through the database; the numbers go in as stored, followed by the
    /// add-on list kept under this object's id in addOns.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 hash = new();
        hash.AddDeepHash(this.Database, this.Position, addOns);
        hash.Add(this.Height);
        hash.Add(this.BottomRadius);
        List<IfcId>? w = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? found) ? found : null;
        hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, w, addOns, true));
        return hash.Inverse;
    }

    /// <summary>
    /// Position is compared across the two databases by ImportDeepComparison, the two numbers
    /// directly, and finally the add-on lists each side keeps under its own id, where null stands
    /// for none.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null)
            return false;
        var o = item as IfcRightCircularCone;
        if (o == null)
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Position, thisAddOns, o.Database, o.Position, itemAddOns))
            return false;
        if (this.Height != o.Height)
            return false;
        if (this.BottomRadius != o.BottomRadius)
            return false;
        List<IfcId>? w = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
        List<IfcId>? x = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
        if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, w, thisAddOns, o.Database, x, itemAddOns, true))
            return false;
        return true;
    }
} // class
} // namespace
