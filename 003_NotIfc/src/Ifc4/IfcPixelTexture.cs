/*
 * Models a pixel-texture entity. The two repeat flags, mode, transform and parameter entries go to
 * the IfcSurfaceTexture base, while width, height, colour component count and a list of pixel ids
 * are held here. Objects enter a database in three ways: by parsing a text record, through Spawn,
 * which reuses a stored object with equal content, or by copying from another database, plainly
 * through AddCopyTo or with deduplication through SpawnDeepCopyTo. A CRC32 over the nine
 * attributes is computed before construction and passed to the base, so the database can look up
 * candidates with equal content. SameContent compares stored ids directly, while DeepHash and
 * DeepEquals follow references and add-on lists across databases.
 */
namespace NotIfc.Ifc4;

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Messages = Obtevia.Messages;
using Obtevia;
using ValueTask = System.Threading.Tasks.ValueTask;

/// <summary>
/// Sealed, so the is IfcPixelTexture tests in the comparison methods match only this exact class.
/// </summary>
public sealed class IfcPixelTexture
: IfcSurfaceTexture
{
    /// <summary>
    /// Parsed from the sixth field of a record; a failed parse leaves a Null entry holding 0.
    /// </summary>
    public readonly Entry<int> Width;
    
    /// <summary>
    /// Parsed from the seventh field; a failed parse leaves a Null entry holding 0.
    /// </summary>
    public readonly Entry<int> Height;
    
    /// <summary>
    /// Parsed from the eighth field; a failed parse leaves a Null entry holding 0.
    /// </summary>
    public readonly Entry<int> ColourComponents;
    
    /// <summary>
    /// Parsed from the ninth field; its non-null ids are the only references this class adds to
    /// those reported by the base in ReferencedIfcIds.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Pixel;
    
    public override IfcClassId ClassId()
    { return IfcClassId.IfcPixelTexture; }
    
    /// <summary>
    /// Computes the content hash from the same arguments and registers the object in database at
    /// once; the parser and AddCopyTo use it with an id the caller has already chosen.
    /// </summary>
    public IfcPixelTexture(
    IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8, Entry<ReadOnlyCollection<IfcId>> pixel_9)
    : this(
    database, id,
    repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9,
    ComputeContentHash(
    repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9))
    { AddToDatabase(); }
    
    /// <summary>
    /// Stores the fields without registering, so it can build probe objects with a null database
    /// for ExistingIfcId lookups, and new objects whose AddToDatabase call the caller makes after
    /// choosing the id.
    /// </summary>
    private IfcPixelTexture(
    IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8, Entry<ReadOnlyCollection<IfcId>> pixel_9, uint contentHash)
    : base(
    database, id,
    repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5,
    contentHash)
    { this.Width = width_6; this.Height = height_7; this.ColourComponents = colourComponents_8; this.Pixel = pixel_9; }
    
    /// <summary>
    /// Returns a stored object with identical content if the database reports one; otherwise
    /// registers a new object under the next free id.
    /// </summary>
    public static IfcPixelTexture Spawn(
    IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8, Entry<ReadOnlyCollection<IfcId>> pixel_9)
    {
        // The hash is computed once and reused for both the probe and the new object.
        uint hash = ComputeContentHash(
        repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9);
        // The probe carries only content and hash into the lookup; it has no database and
        // IfcId.Null, and this code does not register it.
        IEnumerable<IfcId> existingId = db.ExistingIfcId(new IfcPixelTexture(null, IfcId.Null,
        repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9,
        hash));
        if(existingId is not null)
        {
            // When several stored objects match, the lowest id wins, e.g. matches 12 and 7 return
            // object 7, so repeated calls give the same object.
            return (IfcPixelTexture)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
        }

        // The new id is one past the database's current maximum, e.g. a maximum of 40 gives 41.
        IfcPixelTexture spawn = new IfcPixelTexture(db,new IfcId(db.MaxIfcId()+1), repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9,
        hash);
        // Registration happens here because the private constructor used above does not add the
        // object itself.
        spawn.AddToDatabase();
        return spawn;
    }
    
    /// <summary>
    /// Reads one record's positional fields in the order the constructor takes them, turning each
    /// string into a typed entry.
    /// </summary>
    public static (bool, IfcBase) TryPixelTextureFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        string str;
        bool success = true;
        // Indexes beyond data.Count are read as "$" instead of throwing, e.g. a seven-field record
        // gives "$" for the colour component and pixel slots.
        str = ((0 < data.Count) ? data[0] : "$");
        Entry<bool> repeatS_1;
        if (ImportIO.TryFromIfcString(str, out repeatS_1) == false)
        { 
            // A failure does not stop parsing: the error is logged, a Null entry with a default
            // value is put in place, and later fields are still tried, so one pass reports every
            // bad field.
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<bool> from " + str );
            repeatS_1 = new Entry<bool>(DataEntry.Null, false);
        }
        str = ((1 < data.Count) ? data[1] : "$");
        Entry<bool> repeatT_2;
        if (ImportIO.TryFromIfcString(str, out repeatT_2) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<bool> from " + str );
            repeatT_2 = new Entry<bool>(DataEntry.Null, false);
        }
        str = ((2 < data.Count) ? data[2] : "$");
        Entry<IfcId> mode_3;
        if (ImportIO.TryFromIfcString(str, out mode_3) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str );
            mode_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = ((3 < data.Count) ? data[3] : "$");
        Entry<IfcId> textureTransform_4;
        if (ImportIO.TryFromIfcString(str, out textureTransform_4) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str );
            textureTransform_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = ((4 < data.Count) ? data[4] : "$");
        Entry<ReadOnlyCollection<IfcId>> parameter_5;
        if (ImportIO.TryFromIfcString(str, out parameter_5) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str );
            parameter_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        str = ((5 < data.Count) ? data[5] : "$");
        Entry<int> width_6;
        if (ImportIO.TryFromIfcString(str, out width_6) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from " + str );
            width_6 = new Entry<int>(DataEntry.Null, 0);
        }
        str = ((6 < data.Count) ? data[6] : "$");
        Entry<int> height_7;
        if (ImportIO.TryFromIfcString(str, out height_7) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from " + str );
            height_7 = new Entry<int>(DataEntry.Null, 0);
        }
        str = ((7 < data.Count) ? data[7] : "$");
        Entry<int> colourComponents_8;
        if (ImportIO.TryFromIfcString(str, out colourComponents_8) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from " + str );
            colourComponents_8 = new Entry<int>(DataEntry.Null, 0);
        }
        str = ((8 < data.Count) ? data[8] : "$");
        Entry<ReadOnlyCollection<IfcId>> pixel_9;
        if (ImportIO.TryFromIfcString(str, out pixel_9) == false)
        { 
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcPixelTexture "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str );
            pixel_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        
        // The object is built and registered through the public constructor even when success is
        // false, so callers must check the flag.
        return (success, (IfcBase) new IfcPixelTexture(
        database, id,
        repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9
        ));
    }
    
    /// <summary>
    /// Writes the id, "= IFCPIXELTEXTURE(", the nine attributes in constructor order separated by
    /// commas, and ");"; Mode, Parameter and Pixel go through SelectToIfcString with the database.
    /// </summary>
    public override string ToString()
    { return 
        ImportIO.ToIfcString(this.IfcId) + "= IFCPIXELTEXTURE(" +
        ImportIO.ToIfcString(RepeatS) +","+ImportIO.ToIfcString(RepeatT) +","+ImportIO.SelectToIfcString(Mode, Database) +","+ImportIO.ToIfcString(TextureTransform) +","+ImportIO.SelectToIfcString(Parameter, Database) +","+ImportIO.ToIfcString(Width) +","+ImportIO.ToIfcString(Height) +","+ImportIO.ToIfcString(ColourComponents) +","+ImportIO.SelectToIfcString(Pixel, Database) + ");"; }
    
    /// <summary>
    /// Base references come first, then the ids in Pixel. Pixel adds nothing when it holds no value
    /// or its collection is null, and IfcId.Null members are skipped.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    { 
        foreach(IfcId comp in base.ReferencedIfcIds()) yield return comp;
        if(Pixel.Data == DataEntry.Value && Pixel.Value != null)
        {
            foreach(IfcId id in Pixel.Value.Where(id => !id.IsNull ))
            {
                yield return id;
            }
        }
    }
    
    /// <summary>
    /// Copies into other with every id, this object's own included, rewritten through map by
    /// IfcIdCopy; flags and integers are reused as they are. The public constructor registers the
    /// copy, and no check for an equal existing object is made.
    /// </summary>
    public override void AddCopyTo(   Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId newIfcId = this.IfcId.IfcIdCopy(map);
        Entry<IfcId> newMode = ImportExtensions.IfcIdCopy(Mode, map);
        Entry<IfcId> newTextureTransform = ImportExtensions.IfcIdCopy(TextureTransform, map);
        Entry<ReadOnlyCollection<IfcId>> newParameter = ImportExtensions.IfcIdCopy(Parameter, map);
        Entry<ReadOnlyCollection<IfcId>> newPixel = ImportExtensions.IfcIdCopy(Pixel, map);
        new IfcPixelTexture(
        other, newIfcId, RepeatS, RepeatT, newMode, newTextureTransform, newParameter, Width, Height, ColourComponents, newPixel);
        return;
    }
    
    /// <summary>
    /// Copies this object into target at most once per map, reusing a deep-equal object already in
    /// target when there is one, and records old id to new id in map.
    /// </summary>
    public override void SpawnDeepCopyTo(  Dictionary<IfcId, IfcId> map,   Dictionary<IfcId, List<IfcId>> thisAddOns,   IfcDatabase target,   Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        // Already mapped objects are skipped, which also ends recursion through shared references.
        if(map.ContainsKey(this.IfcId) == false)
        {
            // References are spawned first, so the hash and candidate lookup below work with
            // target-side ids.
            Entry<IfcId> newMode = ImportExtensions.IfcIdSpawn(Mode, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> newTextureTransform = ImportExtensions.IfcIdSpawn(TextureTransform, Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> newParameter = ImportExtensions.IfcIdSpawn(Parameter, Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> newPixel = ImportExtensions.IfcIdSpawn(Pixel, Database, thisAddOns, target, targetAddOns, map);
            uint hash = ComputeContentHash(
            RepeatS, RepeatT, newMode, newTextureTransform, newParameter, Width, Height, ColourComponents, newPixel);
            IEnumerable<IfcId> existingId = target.ExistingIfcId(new IfcPixelTexture(null, IfcId.Null,
            RepeatS, RepeatT, newMode, newTextureTransform, newParameter, Width, Height, ColourComponents, newPixel,
            hash));
            if(existingId is not null)
            {
                // Candidates are tried in ascending id order and the first deep-equal one is
                // reused; a hash match alone is not enough.
                foreach(IfcId id in existingId.OrderBy(x => x.Id))
                {
                    IfcPixelTexture check = (IfcPixelTexture)target.GetObject(id);
                    if(DeepEquals(thisAddOns, check, targetAddOns, false))
                    {
                        map.Add(this.IfcId, id);
                        return;
                    }
                }
            }
            IfcPixelTexture newIfc = new IfcPixelTexture(
            target, new IfcId(target.MaxIfcId()+1), RepeatS, RepeatT, newMode, newTextureTransform, newParameter, Width, Height, ColourComponents, newPixel,
            hash);
            newIfc.AddToDatabase();
            // The mapping is added before add-ons are spawned, so any nested call for this id
            // returns at the top check.
            map.Add(this.IfcId, newIfc.IfcId);
            // Objects listed as add-ons of this id in thisAddOns are looked up in this database,
            // ids that resolve to null are dropped, and each one is spawned onto the new object as
            // its hook.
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
    /// Compares ids as stored, not the objects they point to, so two textures whose references lead
    /// to separate but identical objects differ here; the two collections go through ContentEquals.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    { 
        return (item is not null &&  item is IfcPixelTexture cast && 
        RepeatS == cast.RepeatS && RepeatT == cast.RepeatT && Mode == cast.Mode && TextureTransform == cast.TextureTransform && ImportExtensions.ContentEquals(Parameter, cast.Parameter) && Width == cast.Width && Height == cast.Height && ColourComponents == cast.ColourComponents && ImportExtensions.ContentEquals(Pixel, cast.Pixel) );
    }
    
    /// <summary>
    /// CRC32 over the nine attributes in constructor order. Spawn, the public constructor and
    /// SpawnDeepCopyTo all use this one function, so reordering these calls changes the hashes of
    /// all objects of this class.
    /// </summary>
    private static uint ComputeContentHash(
    Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8, Entry<ReadOnlyCollection<IfcId>> pixel_9)
    {
        Crc32 content = new Crc32();
        ImportIO.Add(content, repeatS_1);
        ImportIO.Add(content, repeatT_2);
        ImportIO.Add(content, mode_3);
        ImportIO.Add(content, textureTransform_4);
        ImportExtensions.Add(content, parameter_5);
        ImportIO.Add(content, width_6);
        ImportIO.Add(content, height_7);
        ImportIO.Add(content, colourComponents_8);
        ImportExtensions.Add(content, pixel_9);
        return content.Inverse;
    }
    
    /// <summary>
    /// This class hangs off no other object, so it lists no hook ids.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }
    
    
    /// <summary>
    /// Works like the content hash, except that each reference is replaced by a hash of what it
    /// points to, and the add-on set registered for this id is folded in last; a missing addOns map
    /// or entry passes null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
        Crc32 content = new Crc32();
        ImportIO.Add(content, this.RepeatS);
        ImportIO.Add(content, this.RepeatT);
        ImportDeepComparison.AddDeepHash(content, this.Database, this.Mode, addOns);
        ImportDeepComparison.AddDeepHash(content, this.Database, this.TextureTransform, addOns);
        ImportDeepComparison.AddDeepHash(content, this.Database, this.Parameter, addOns);
        ImportIO.Add(content, this.Width);
        ImportIO.Add(content, this.Height);
        ImportIO.Add(content, this.ColourComponents);
        ImportDeepComparison.AddDeepHash(content, this.Database, this.Pixel, addOns);
        List<IfcId> newAddOns = addOns?.TryGetValue(this.IfcId, out List<IfcId> addThese) == true ? addThese : null;
        content.Add(SharedDeepComparison.DeepHashExpressSet(Database, newAddOns, addOns, true));
        return content.Inverse;
    }
    
    /// <summary>
    /// Checks the same attributes in the same order as DeepHash and returns at the first
    /// difference. References are compared across the two databases, then the add-on lists for each
    /// object's id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
        if(item is null) return false;
        if(item is not IfcPixelTexture cast) return false;
        if(this.RepeatS != cast.RepeatS) return false;
        if(this.RepeatT != cast.RepeatT) return false;
        if(ImportDeepComparison.DeepEquals(this.Database, this.Mode, thisAddOns, cast.Database, cast.Mode, itemAddOns) == false) return false;
        if(ImportDeepComparison.DeepEquals(this.Database, this.TextureTransform, thisAddOns, cast.Database, cast.TextureTransform, itemAddOns) == false) return false;
        if(ImportDeepComparison.DeepEquals(this.Database, this.Parameter, thisAddOns, cast.Database, cast.Parameter, itemAddOns) == false) return false;
        if(this.Width != cast.Width) return false;
        if(this.Height != cast.Height) return false;
        if(this.ColourComponents != cast.ColourComponents) return false;
        if(ImportDeepComparison.DeepEquals(this.Database, this.Pixel, thisAddOns, cast.Database, cast.Pixel, itemAddOns) == false) return false;
        List<IfcId> thisNewAddOns = thisAddOns?.TryGetValue(this.IfcId, out List<IfcId> checkAddOns1) == true ? checkAddOns1 : null;
        List<IfcId> castNewAddOns = itemAddOns?.TryGetValue(cast.IfcId, out List<IfcId> checkAddOns2) == true ? checkAddOns2 : null;
        if(SharedDeepComparison.DeepEqualsExpressSet(Database, thisNewAddOns, thisAddOns, cast.Database, castNewAddOns, itemAddOns, true) == false) return false;
        return true;
    }
}
