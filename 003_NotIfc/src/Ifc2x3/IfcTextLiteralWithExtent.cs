/*
 * Models a text literal that adds an extent and a box alignment to the literal, placement and path
 * held by the base type. Objects come from three places: the public constructor, which registers
 * the new object in its database; Spawn, which returns an existing object with equal content or
 * registers a new one; and the argument parser, which puts null entries in place of values it
 * cannot parse and reports whether all of them parsed. A CRC of the five arguments is computed
 * before the base constructor runs and is passed to it. Serialising, copying and both kinds of
 * comparison handle the five arguments in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTextLiteralWithExtent : IfcTextLiteral
    {
        /// <summary>
        /// Yielded by ReferencedIfcIds only when it holds a value whose id is not null.
        /// </summary>
        public readonly Entry<IfcId> Extent;

        public readonly Entry<IfcId> BoxAlignment;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTextLiteralWithExtent;
        }

        /// <summary>
        /// The hash is computed from the arguments before chaining, and the object then registers
        /// itself, so every object made through this constructor, including parsed and copied ones,
        /// lands in database.
        /// </summary>
        public IfcTextLiteralWithExtent(IfcDatabase database,IfcId id,Entry<IfcId> literal_1,Entry<IfcId> placement_2,Entry<IfcTextPath> path_3,Entry<IfcId> extent_4,Entry<IfcId> boxAlignment_5):this(database,id,literal_1,placement_2,path_3,extent_4,boxAlignment_5,ComputeContentHash(literal_1,placement_2,path_3,extent_4,boxAlignment_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only assigns fields and never registers, which lets Spawn build a throwaway probe with a
        /// null database and a null id purely to look up matching content.
        /// </summary>
        private IfcTextLiteralWithExtent(IfcDatabase database,IfcId id,Entry<IfcId> literal_1,Entry<IfcId> placement_2,Entry<IfcTextPath> path_3,Entry<IfcId> extent_4,Entry<IfcId> boxAlignment_5,uint contentHash):base(database,id,literal_1,placement_2,path_3,contentHash)
        {
            Extent=extent_4;
            BoxAlignment=boxAlignment_5;
        }

        public static IfcTextLiteralWithExtent Spawn(IfcDatabase db,Entry<IfcId> literal_1,Entry<IfcId> placement_2,Entry<IfcTextPath> path_3,Entry<IfcId> extent_4,Entry<IfcId> boxAlignment_5)
        {
            var contentHash=ComputeContentHash(literal_1,placement_2,path_3,extent_4,boxAlignment_5);
            // The probe carries the precomputed hash; a non-null result means the database already
            // holds one or more candidates for this content.
            var match=db.ExistingIfcId(new IfcTextLiteralWithExtent(null,IfcId.Null,literal_1,placement_2,path_3,extent_4,boxAlignment_5,contentHash));
            if(match!=null)
            {
                // Several matches resolve to the lowest id, so matches 12 and 7 return object 7
                // and repeated spawns of the same content keep giving one stable object.
                return (IfcTextLiteralWithExtent)db.GetObject(new IfcId(match.Select(x=>x.Id).Min()));
            }
            // A new object takes the id one past the current maximum, for example 41 when MaxIfcId
            // returns 40; AddToDatabase is called explicitly because the private constructor does
            // not register.
            var item=new IfcTextLiteralWithExtent(db,new IfcId(db.MaxIfcId()+1),literal_1,placement_2,path_3,extent_4,boxAlignment_5,contentHash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Reads the five positional arguments from their string form. Each failure sets valid to
        /// false, logs a warning naming the entity id and the raw text, and uses a null entry
        /// instead, so the object is still built and registered and callers must check valid before
        /// trusting it.
        /// </summary>
        public static (bool valid,IfcBase item) TryTextLiteralWithExtentFromIfcString(IfcDatabase database,IfcId id,Obtevia.QGuid c,List<string> data)
        {
            string s;
            bool valid=true;
            // Missing trailing arguments are read as "$", the STEP mark for an unset value; a list
            // of three strings leaves extent and box alignment parsed from "$".
            s=data.Count>0?data[0]:"$";
            Entry<IfcId> literal_1;
            if(!ImportIO.TryFromIfcString(s,out literal_1))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextLiteralWithExtent "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<IfcId>"+" from "+s);
                literal_1=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            s=data.Count>1?data[1]:"$";
            Entry<IfcId> placement_2;
            // Placement is parsed as a select, which needs the database, while the other arguments
            // parse without it.
            if(!ImportIO.TrySelectFromIfcString(s,database,out placement_2))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextLiteralWithExtent "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<SELECT (IfcId)>"+" from "+s);
                placement_2=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            s=data.Count>2?data[2]:"$";
            Entry<IfcTextPath> path_3;
            if(!ImportIO.TryFromIfcString(s,out path_3))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextLiteralWithExtent "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<Ifc2x3.IfcTextPath>"+" from "+s);
                // The path fallback pairs the null tag with IfcTextPath.NULL rather than leaving
                // the value unset.
                path_3=new Entry<IfcTextPath>(DataEntry.Null,IfcTextPath.NULL);
            }
            s=data.Count>3?data[3]:"$";
            Entry<IfcId> extent_4;
            if(!ImportIO.TryFromIfcString(s,out extent_4))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextLiteralWithExtent "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<IfcId>"+" from "+s);
                extent_4=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            s=data.Count>4?data[4]:"$";
            Entry<IfcId> boxAlignment_5;
            if(!ImportIO.TryFromIfcString(s,out boxAlignment_5))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextLiteralWithExtent "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<IfcId>"+" from "+s);
                boxAlignment_5=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            return (valid, new IfcTextLiteralWithExtent(database,id,literal_1,placement_2,path_3,extent_4,boxAlignment_5));
        }

        public override string ToString()
        {
            // Arguments are written in the order the parser reads them: literal, placement, path,
            // extent, box alignment.
            return ImportIO.ToIfcString(IfcId)+"= IFCTEXTLITERALWITHEXTENT("+ImportIO.SelectToIfcString(Literal,Database)+","+ImportIO.SelectToIfcString(Placement,Database)+","+ImportIO.ToIfcString(Path)+","+ImportIO.ToIfcString(Extent)+","+ImportIO.SelectToIfcString(BoxAlignment,Database)+");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // References from the base type come first, then extent and box alignment; entries
            // without a value, or whose id is null, are skipped.
            foreach(var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if(Extent.Data==DataEntry.Value)
            {
                var v=Extent.Value;
                if(!v.IsNull)
                {
                    yield return Extent.Value;
                }
            }
            if(BoxAlignment.Data==DataEntry.Value)
            {
                var v=BoxAlignment.Value;
                if(!v.IsNull)
                {
                    yield return BoxAlignment.Value;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map,IfcDatabase other)
        {
            // The object's own id and every reference are translated through map. Path holds no id
            // and is passed unchanged. The public constructor registers the copy in other, so the
            // returned reference is discarded.
            var id=IfcId.IfcIdCopy(map);
            var literal_1=Literal.IfcIdCopy(map);
            var placement_2=Placement.IfcIdCopy(map);
            var extent_4=Extent.IfcIdCopy(map);
            var boxAlignment_5=BoxAlignment.IfcIdCopy(map);
            _=new IfcTextLiteralWithExtent(other,id,literal_1,placement_2,Path,extent_4,boxAlignment_5);
        }

        public override bool SameData(IIfcBase item)
        {
            // For this type, data equality is the same test as content equality.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Only another IfcTextLiteralWithExtent can match. Entries are compared shallowly, so
            // referenced ids must be identical; equal objects behind different ids do not count.
            if(item is IfcTextLiteralWithExtent t)
            {
                return Literal==t.Literal&&Placement==t.Placement&&Path==t.Path&&Extent==t.Extent&&BoxAlignment==t.BoxAlignment;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> literal_1,Entry<IfcId> placement_2,Entry<IfcTextPath> path_3,Entry<IfcId> extent_4,Entry<IfcId> boxAlignment_5)
        {
            var crc=new Obtevia.Crc32();
            crc.Add(literal_1);
            crc.Add(placement_2);
            // The path adds its tag byte and, only when the tag is Value, its value byte, so two
            // paths that do not hold a value hash alike whatever value they carry.
            crc.Add((byte)path_3.Data);
            if(path_3.Data==DataEntry.Value)
            {
                crc.Add((byte)path_3.Value);
            }
            crc.Add(extent_4);
            crc.Add(boxAlignment_5);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns nothing: this entity is not attached as an add-on to any other object.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
        {
            var crc=new Obtevia.Crc32();
            // Referenced objects add their deep hash rather than their ids, so matching structures
            // under different ids can hash alike. The fields hashed here must stay the same as
            // those DeepEquals checks, so that deep-equal objects always hash equally.
            crc.AddDeepHash(Database,Literal,addOns);
            crc.AddDeepHash(Database,Placement,addOns);
            crc.Add((byte)Path.Data);
            if(Path.Data==DataEntry.Value)
            {
                crc.Add((byte)Path.Value);
            }
            crc.AddDeepHash(Database,Extent,addOns);
            crc.AddDeepHash(Database,BoxAlignment,addOns);
            // The add-ons stored under this object's id are hashed as a set; the list is null when
            // addOns is null or has no entry for this id.
            var myAddOns=addOns!=null&&addOns.TryGetValue(IfcId,out var myAddOn)?myAddOn:null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,myAddOns,addOns,true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
        {
            if(item==null)
            {
                return false;
            }
            if(!(item is IfcTextLiteralWithExtent t))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,Literal,thisAddOns,t.Database,t.Literal,itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,Placement,thisAddOns,t.Database,t.Placement,itemAddOns))
            {
                return false;
            }
            // Path holds no reference, so it is compared directly instead of deeply.
            if(Path!=t.Path)
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,Extent,thisAddOns,t.Database,t.Extent,itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,BoxAlignment,thisAddOns,t.Database,t.BoxAlignment,itemAddOns))
            {
                return false;
            }
            // Once every field matches, the result rests on the add-on sets, each looked up under
            // its own object's id in its own map.
            var myAddOns=thisAddOns!=null&&thisAddOns.TryGetValue(IfcId,out var myAddOn)?myAddOn:null;
            var itemAddOn=itemAddOns!=null&&itemAddOns.TryGetValue(t.IfcId,out var itAddOn)?itAddOn:null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database,myAddOns,thisAddOns,t.Database,itemAddOn,itemAddOns,true);
        }
    }
}
