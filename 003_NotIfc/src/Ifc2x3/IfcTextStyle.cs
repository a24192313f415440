/*
 * Models a text style that adds character appearance, text style and font style references to the
 * name held by the base presentation style. Objects are built three ways: the public constructor,
 * which registers them; Spawn, which returns an existing object with equal content or registers a
 * new one under the next free id; and the argument parser, which uses null entries in place of
 * unparsable values. The content hash is computed once from the four entries and is passed to the
 * base constructor. Serialising, copying, shallow comparison, deep hashing and deep equality each
 * go through the four arguments in their declared order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTextStyle : IfcPresentationStyle
    {
        /// <summary>
        /// Parsed as a select; ReferencedIfcIds yields it only when it holds a value with a
        /// non-null id.
        /// </summary>
        public readonly Entry<IfcId> TextCharacterAppearance;

        public readonly Entry<IfcId> TextStyle;

        public readonly Entry<IfcId> TextFontStyle;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTextStyle;
        }

        /// <summary>
        /// The hash is computed first and passed down the chain, then the object adds itself to
        /// database; parsing and copying both go through this path.
        /// </summary>
        public IfcTextStyle(IfcDatabase database,IfcId id,Entry<IfcId> name_1,Entry<IfcId> textCharacterAppearance_2,Entry<IfcId> textStyle_3,Entry<IfcId> textFontStyle_4):this(database,id,name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4,ComputeContentHash(name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, so Spawn can use it to build an unregistered probe with a
        /// null database.
        /// </summary>
        private IfcTextStyle(IfcDatabase database,IfcId id,Entry<IfcId> name_1,Entry<IfcId> textCharacterAppearance_2,Entry<IfcId> textStyle_3,Entry<IfcId> textFontStyle_4,uint contentHash):base(database,id,name_1,contentHash)
        {
            TextCharacterAppearance=textCharacterAppearance_2;
            TextStyle=textStyle_3;
            TextFontStyle=textFontStyle_4;
        }

        public static IfcTextStyle Spawn(IfcDatabase db,Entry<IfcId> name_1,Entry<IfcId> textCharacterAppearance_2,Entry<IfcId> textStyle_3,Entry<IfcId> textFontStyle_4)
        {
            var contentHash=ComputeContentHash(name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4);
            // The probe carries the precomputed hash so the database can look for candidates with
            // the same content; null means nothing matched.
            var match=db.ExistingIfcId(new IfcTextStyle(null,IfcId.Null,name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4,contentHash));
            if(match!=null)
            {
                // Of several matches, the smallest id wins, so matches 30 and 9 both lead back to
                // object 9.
                return (IfcTextStyle)db.GetObject(new IfcId(match.Select(x=>x.Id).Min()));
            }
            // The next id is one above the current maximum, so 41 follows a MaxIfcId of 40;
            // registration is explicit here because the private constructor skips it.
            var item=new IfcTextStyle(db,new IfcId(db.MaxIfcId()+1),name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4,contentHash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Parses the four positional arguments. A failure marks the result invalid, logs a warning
        /// with the entity id and the offending text, and stores a null entry, so an invalid object
        /// is still created and registered.
        /// </summary>
        public static (bool valid,IfcBase item) TryTextStyleFromIfcString(IfcDatabase database,IfcId id,Obtevia.QGuid c,List<string> data)
        {
            string s;
            bool valid=true;
            // An absent argument is read as "$"; with two strings supplied, text style and font
            // style are both parsed from "$".
            s=data.Count>0?data[0]:"$";
            Entry<IfcId> name_1;
            // Name parses as a plain reference, while the three style references below parse as
            // selects and need the database.
            if(!ImportIO.TryFromIfcString(s,out name_1))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextStyle "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<IfcId>"+" from "+s);
                name_1=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            s=data.Count>1?data[1]:"$";
            Entry<IfcId> textCharacterAppearance_2;
            if(!ImportIO.TrySelectFromIfcString(s,database,out textCharacterAppearance_2))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextStyle "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<SELECT (IfcId)>"+" from "+s);
                textCharacterAppearance_2=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            s=data.Count>2?data[2]:"$";
            Entry<IfcId> textStyle_3;
            if(!ImportIO.TrySelectFromIfcString(s,database,out textStyle_3))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextStyle "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<SELECT (IfcId)>"+" from "+s);
                textStyle_3=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            s=data.Count>3?data[3]:"$";
            Entry<IfcId> textFontStyle_4;
            if(!ImportIO.TrySelectFromIfcString(s,database,out textFontStyle_4))
            {
                valid=false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTextStyle "+ImportIO.ToIfcString(id)+" : Cannot parse "+"Entry<SELECT (IfcId)>"+" from "+s);
                textFontStyle_4=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            return (valid, new IfcTextStyle(database,id,name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4));
        }

        public override string ToString()
        {
            // The output order matches the order the parser reads: name, character appearance,
            // text style, font style.
            return ImportIO.ToIfcString(IfcId)+"= IFCTEXTSTYLE("+ImportIO.SelectToIfcString(Name,Database)+","+ImportIO.SelectToIfcString(TextCharacterAppearance,Database)+","+ImportIO.SelectToIfcString(TextStyle,Database)+","+ImportIO.SelectToIfcString(TextFontStyle,Database)+");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base type's references are yielded first; each style reference follows only when
            // it holds a value whose id is not null.
            foreach(var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if(TextCharacterAppearance.Data==DataEntry.Value)
            {
                var v=TextCharacterAppearance.Value;
                if(!v.IsNull)
                {
                    yield return TextCharacterAppearance.Value;
                }
            }
            if(TextStyle.Data==DataEntry.Value)
            {
                var v=TextStyle.Value;
                if(!v.IsNull)
                {
                    yield return TextStyle.Value;
                }
            }
            if(TextFontStyle.Data==DataEntry.Value)
            {
                var v=TextFontStyle.Value;
                if(!v.IsNull)
                {
                    yield return TextFontStyle.Value;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map,IfcDatabase other)
        {
            // Each id is translated through map; the constructor adds the copy to other, so
            // nothing needs to be kept from it.
            var id=IfcId.IfcIdCopy(map);
            var name_1=Name.IfcIdCopy(map);
            var textCharacterAppearance_2=TextCharacterAppearance.IfcIdCopy(map);
            var textStyle_3=TextStyle.IfcIdCopy(map);
            var textFontStyle_4=TextFontStyle.IfcIdCopy(map);
            _=new IfcTextStyle(other,id,name_1,textCharacterAppearance_2,textStyle_3,textFontStyle_4);
        }

        public override bool SameData(IIfcBase item)
        {
            // For this type, data equality and content equality are the same test.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // A different type never matches. Entries are compared as stored, so two styles
            // pointing at equal but separately stored objects are not the same content.
            if(item is IfcTextStyle t)
            {
                return Name==t.Name&&TextCharacterAppearance==t.TextCharacterAppearance&&TextStyle==t.TextStyle&&TextFontStyle==t.TextFontStyle;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_1,Entry<IfcId> textCharacterAppearance_2,Entry<IfcId> textStyle_3,Entry<IfcId> textFontStyle_4)
        {
            // Each entry is folded in whole, in argument order, and the inverted CRC is returned
            // as the content hash.
            var crc=new Obtevia.Crc32();
            crc.Add(name_1);
            crc.Add(textCharacterAppearance_2);
            crc.Add(textStyle_3);
            crc.Add(textFontStyle_4);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns nothing, so this style is never treated as an add-on of another object.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
        {
            var crc=new Obtevia.Crc32();
            // Each reference contributes the deep hash of its target rather than its id. The
            // fields here must stay in step with DeepEquals, or deep-equal styles could hash
            // differently.
            crc.AddDeepHash(Database,Name,addOns);
            crc.AddDeepHash(Database,TextCharacterAppearance,addOns);
            crc.AddDeepHash(Database,TextStyle,addOns);
            crc.AddDeepHash(Database,TextFontStyle,addOns);
            // The add-on list stored under this object's id, or null when there is none, is hashed
            // as a set, so its order does not matter.
            var myAddOns=addOns!=null&&addOns.TryGetValue(IfcId,out var myAddOn)?myAddOn:null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,myAddOns,addOns,true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
        {
            // A null item is never deep-equal, and only another IfcTextStyle can be.
            if(item==null)
            {
                return false;
            }
            if(!(item is IfcTextStyle t))
            {
                return false;
            }
            // References are compared through their targets, each resolved in its own database, so
            // styles in two different databases can compare equal.
            if(!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,t.Database,t.Name,itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,TextCharacterAppearance,thisAddOns,t.Database,t.TextCharacterAppearance,itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,TextStyle,thisAddOns,t.Database,t.TextStyle,itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database,TextFontStyle,thisAddOns,t.Database,t.TextFontStyle,itemAddOns))
            {
                return false;
            }
            // The result rests on the two add-on sets, each looked up under its own object's id in
            // its own map; it is reached only after all four fields match.
            var myAddOns=thisAddOns!=null&&thisAddOns.TryGetValue(IfcId,out var myAddOn)?myAddOn:null;
            var itemAddOn=itemAddOns!=null&&itemAddOns.TryGetValue(t.IfcId,out var itAddOn)?itAddOn:null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database,myAddOns,thisAddOns,t.Database,itemAddOn,itemAddOns,true);
        }
    }
}
