/*
 * Models a planar box. SizeInX and SizeInY go to the IfcPlanarExtent base, and one Placement
 * reference is held here. It has the same construction paths as IfcPixelTexture: parsing a record,
 * Spawn with reuse of an equal stored object, plain copy through AddCopyTo, and deduplicating deep
 * copy through SpawnDeepCopyTo. The CRC32 from ComputeContentHash is passed to the base and used
 * to find candidates with equal content in a database.
 */
namespace NotIfc.Ifc4;

using System;
using System.Collections.Generic;
using System.Linq;
using Messages = Obtevia.Messages;
using Obtevia;
using ValueTask = System.Threading.Tasks.ValueTask;

public sealed class IfcPlanarBox
: IfcPlanarExtent
{
    /// <summary>
    /// Third record field; parsed as a select, and the only id this class reports in
    /// ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId> Placement;
    
    public override IfcClassId ClassId()
    { return IfcClassId.IfcPlanarBox; }
    
    /// <summary>
    /// Registers itself on construction; the parser and AddCopyTo use it with an id the caller has
    /// already chosen.
    /// </summary>
    public IfcPlanarBox(
    IfcDatabase database, IfcId id, Entry<double> sizeInX_1, Entry<double> sizeInY_2, Entry<IfcId> placement_3)
    : this(
    database, id,
    sizeInX_1, sizeInY_2, placement_3,
    ComputeContentHash(
    sizeInX_1, sizeInY_2, placement_3))
    { AddToDatabase(); }
    
    /// <summary>
    /// Does not register, so it serves both null-database probes and the Spawn paths that register
    /// only after choosing the id.
    /// </summary>
    private IfcPlanarBox(
    IfcDatabase database, IfcId id, Entry<double> sizeInX_1, Entry<double> sizeInY_2, Entry<IfcId> placement_3,
    uint contentHash)
    : base(
    database, id,
    sizeInX_1, sizeInY_2,
    contentHash)
    { this.Placement = placement_3; }
    
    public static IfcPlanarBox Spawn(
    IfcDatabase db, Entry<double> sizeInX_1, Entry<double> sizeInY_2, Entry<IfcId> placement_3)
    {
        uint hash = ComputeContentHash(
        sizeInX_1, sizeInY_2, placement_3);
        IEnumerable<IfcId> existingId = db.ExistingIfcId(new IfcPlanarBox(null, IfcId.Null,
        sizeInX_1, sizeInY_2, placement_3,
        hash));
        if(existingId is not null)
        {
            // The lowest matching id is returned, e.g. matches 9 and 15 give object 9.
            return (IfcPlanarBox)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
        }

        // The next id is the database maximum plus one.
        IfcPlanarBox spawn = new IfcPlanarBox(db,new IfcId(db.MaxIfcId()+1), sizeInX_1, sizeInY_2, placement_3,
        hash);
        spawn.AddToDatabase();
        return spawn;
    }
    
    /// <summary>
    /// Reads the two sizes from fields 0 and 1 and Placement from field 2; missing fields are read
    /// as "$", and each failure is logged without stopping the rest.
    /// </summary>
    public static (bool, IfcBase) TryPlanarBoxFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        string str;
        bool success = true;
        str = ((0 < data.Count) ? data[0] : "$");
        Entry<double> sizeInX_1;
        if (ImportIO.TryFromIfcString(str, out sizeInX_1) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPlanarBox "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from " + str );
            sizeInX_1 = new Entry<double>(DataEntry.Null, 0d);
        }
        str = ((1 < data.Count) ? data[1] : "$");
        Entry<double> sizeInY_2;
        if (ImportIO.TryFromIfcString(str, out sizeInY_2) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPlanarBox "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from " + str );
            sizeInY_2 = new Entry<double>(DataEntry.Null, 0d);
        }
        str = ((2 < data.Count) ? data[2] : "$");
        Entry<IfcId> placement_3;
        // Placement is parsed with TrySelectFromIfcString, which also takes the database, unlike
        // the two size fields.
        if (ImportIO.TrySelectFromIfcString(str, database, out placement_3) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPlanarBox "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<SELECT (IfcId)> from " + str );
            placement_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        
        // Built and registered even when a field failed; the returned flag is what reports the
        // failure.
        return (success, (IfcBase) new IfcPlanarBox(
        database, id,
        sizeInX_1, sizeInY_2, placement_3
        ));
    }
    
    /// <summary>
    /// Writes the id, "= IFCPLANARBOX(", the two sizes and the placement separated by commas, and
    /// ");".
    /// </summary>
    public override string ToString()
    { return 
        ImportIO.ToIfcString(this.IfcId) + "= IFCPLANARBOX(" +
        ImportIO.ToIfcString(SizeInX) +","+ImportIO.ToIfcString(SizeInY) +","+ImportIO.SelectToIfcString(Placement, Database) + ");"; }
    
    /// <summary>
    /// Reports Placement only when it holds a value with a non-null id; nothing is taken from the
    /// base class.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    { 
        if(Placement.Data == DataEntry.Value) {
        IfcId id = Placement.Value; if(id.IsNull == false) yield return Placement.Value; };
    }
    
    /// <summary>
    /// Copies with its own id and Placement remapped through map; the sizes are kept as they are,
    /// and the public constructor registers the copy.
    /// </summary>
    public override void AddCopyTo(   Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId newIfcId = this.IfcId.IfcIdCopy(map);
        Entry<IfcId> newPlacement = ImportExtensions.IfcIdCopy(Placement, map);
        new IfcPlanarBox(
        other, newIfcId, SizeInX, SizeInY, newPlacement);
        return;
    }
    
    /// <summary>
    /// Spawns the placement into target first, then reuses the lowest-id deep-equal candidate with
    /// the same content hash, or registers a new box under the next id.
    /// </summary>
    public override void SpawnDeepCopyTo(  Dictionary<IfcId, IfcId> map,   Dictionary<IfcId, List<IfcId>> thisAddOns,   IfcDatabase target,   Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        if(map.ContainsKey(this.IfcId) == false)
        {
            Entry<IfcId> newPlacement = ImportExtensions.IfcIdSpawn(Placement, Database, thisAddOns, target, targetAddOns, map);
            uint hash = ComputeContentHash(
            SizeInX, SizeInY, newPlacement);
            IEnumerable<IfcId> existingId = target.ExistingIfcId(new IfcPlanarBox(null, IfcId.Null,
            SizeInX, SizeInY, newPlacement,
            hash));
            if(existingId is not null)
            {
                foreach(IfcId id in existingId.OrderBy(x => x.Id))
                {
                    IfcPlanarBox check = (IfcPlanarBox)target.GetObject(id);
                    if(DeepEquals(thisAddOns, check, targetAddOns, false))
                    {
                        map.Add(this.IfcId, id);
                        return;
                    }
                }
            }
            IfcPlanarBox newIfc = new IfcPlanarBox(
            target, new IfcId(target.MaxIfcId()+1), SizeInX, SizeInY, newPlacement,
            hash);
            newIfc.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so recursion through this id
            // stops at the top check.
            map.Add(this.IfcId, newIfc.IfcId);
            if(thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns is not null)
            foreach(IfcBase db in addOns.Select(id => this.Database.GetObject(id)).Where(x => x != null))
            {
                db.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfc.IfcId);
            }
        }
        return;
    }
    
    public override void SpawnAddOnTo(  Dictionary<IfcId, IfcId> map,   Dictionary<IfcId, List<IfcId>> thisAddOns,   IfcDatabase target,   Dictionary<IfcId, List<IfcId>> targetAddOns,   IfcId hookId)
    {
        // no sub elements that have this as its parent id
    }
    
    public override bool SameData(IIfcBase item)
    { return this.SameContent(item); }
    
    /// <summary>
    /// Compares the sizes by value and Placement by stored id only, without following the
    /// reference.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    { 
        return (item is not null &&  item is IfcPlanarBox cast && 
        SizeInX == cast.SizeInX && SizeInY == cast.SizeInY && Placement == cast.Placement );
    }
    
    /// <summary>
    /// Hashes sizeInX, sizeInY and placement in that order; Spawn, the public constructor and
    /// SpawnDeepCopyTo all go through this one function.
    /// </summary>
    private static uint ComputeContentHash(
    Entry<double> sizeInX_1, Entry<double> sizeInY_2, Entry<IfcId> placement_3)
    {
        Crc32 content = new Crc32();
        ImportIO.Add(content, sizeInX_1);
        ImportIO.Add(content, sizeInY_2);
        ImportIO.Add(content, placement_3);
        return content.Inverse;
    }
    
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }
    
    
    /// <summary>
    /// The sizes are hashed directly, the placement by content through AddDeepHash, and then the
    /// add-on set for this id is added.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
        Crc32 content = new Crc32();
        ImportIO.Add(content, this.SizeInX);
        ImportIO.Add(content, this.SizeInY);
        ImportDeepComparison.AddDeepHash(content, this.Database, this.Placement, addOns);
        List<IfcId> newAddOns = addOns?.TryGetValue(this.IfcId, out List<IfcId> addThese) == true ? addThese : null;
        content.Add(SharedDeepComparison.DeepHashExpressSet(Database, newAddOns, addOns, true));
        return content.Inverse;
    }
    
    /// <summary>
    /// Checks the same fields in the same order as DeepHash; a difference anywhere returns false
    /// before the add-on lists are compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
        if(item is null) return false;
        if(item is not IfcPlanarBox cast) return false;
        if(this.SizeInX != cast.SizeInX) return false;
        if(this.SizeInY != cast.SizeInY) return false;
        if(ImportDeepComparison.DeepEquals(this.Database, this.Placement, thisAddOns, cast.Database, cast.Placement, itemAddOns) == false) return false;
        List<IfcId> thisNewAddOns = thisAddOns?.TryGetValue(this.IfcId, out List<IfcId> checkAddOns1) == true ? checkAddOns1 : null;
        List<IfcId> castNewAddOns = itemAddOns?.TryGetValue(cast.IfcId, out List<IfcId> checkAddOns2) == true ? checkAddOns2 : null;
        if(SharedDeepComparison.DeepEqualsExpressSet(Database, thisNewAddOns, thisAddOns, cast.Database, castNewAddOns, itemAddOns, true) == false) return false;
        return true;
    }
}
