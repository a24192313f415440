/*
 * Represents a trapezium-shaped profile made of three inherited profile attributes and four
 * numeric dimensions, each held as an Entry. Objects are created in three ways: parsed from a list
 * of attribute strings, spawned into a database (reusing an identical stored object when one
 * exists), or copied into another database with identifiers remapped. A CRC32 content hash over
 * all seven attributes is computed before construction and passed to the base class. SameContent
 * compares the attributes one by one, while DeepHash and DeepEquals follow the referenced
 * ProfileName and Position objects and fold in add-ons looked up by identifier.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Entity IfcTrapeziumProfileDef definition.
    /// </summary>
    /// <param name="ProfileType"></param>
    /// <param name="ProfileName"></param>
    /// <param name="Position"></param>
    /// <param name="BottomXDim"></param>
    /// <param name="TopXDim"></param>
    /// <param name="YDim"></param>
    /// <param name="TopXOffset"></param>
    /// <param name="database"></param>
    /// <param name="id"></param>
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public sealed class IfcTrapeziumProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// The dimensions are fixed once constructed. Each Entry carries a DataEntry state beside
        /// its double, so an unset dimension stays distinct from a real 0.
        /// </summary>
        public readonly Entry<double> BottomXDim;
        public readonly Entry<double> TopXDim;
        public readonly Entry<double> YDim;
        public readonly Entry<double> TopXOffset;
        public override IfcClassId ClassId() => IfcClassId.IfcTrapeziumProfileDef;

        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "<Pending>")]
        public IfcTrapeziumProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomXDim_4, Entry<double> topXDim_5, Entry<double> yDim_6, Entry<double> topXOffset_7) : this(database, id, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, ComputeContentHash(profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7))
        { 
            // Only this public path calls AddToDatabase. The private constructor leaves the object
            // outside any database, which lets Spawn use it as a lookup probe.
            AddToDatabase();
        }
        /// <summary>
        /// Takes the hash ready-made, so Spawn computes it once and uses it for both the probe and
        /// the stored object.
        /// </summary>
        private IfcTrapeziumProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomXDim_4, Entry<double> topXDim_5, Entry<double> yDim_6, Entry<double> topXOffset_7, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        { 
            BottomXDim = bottomXDim_4;
            TopXDim = topXDim_5;
            YDim = yDim_6;
            TopXOffset = topXOffset_7;
        }
        public static IfcTrapeziumProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomXDim_4, Entry<double> topXDim_5, Entry<double> yDim_6, Entry<double> topXOffset_7)
        {
            uint hash=ComputeContentHash(profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7);
            // The probe has a null database and IfcId.Null and only carries content and hash into
            // ExistingIfcId. It is never added to db.
            IEnumerable<IfcId>? s = db.ExistingIfcId(new IfcTrapeziumProfileDef(null!, IfcId.Null, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, hash));
            if ( s != null)
            {
               // When several stored objects match, the smallest Id wins. For example, matches #12
               // and #7 return #7, so repeated spawns with the same content resolve to one object.
               return (IfcTrapeziumProfileDef)db.GetObject(new IfcId(s.Min(x=> x.Id)));
            }
            // With no match, the new identifier is one past the current maximum: a MaxIfcId() of
            // 41 gives #42.
            IfcTrapeziumProfileDef result=new IfcTrapeziumProfileDef(db , new IfcId(db.MaxIfcId()+1), profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, hash);
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Parses the seven attributes in declaration order. A parse failure never aborts: it sets
        /// the returned flag to false and still builds an object with placeholder values.
        /// </summary>
        public static (bool, IfcBase) TryTrapeziumProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool r= true;
            // Missing items read as "$", the STEP unset marker. For example, a data list of five
            // items makes YDim and TopXOffset parse from "$".
            s = 0 < data.Count ? data[0] : "$";
            // On failure, a warning naming the entity id and the raw text is logged, and the
            // attribute falls back to a Null entry holding a neutral value:
            // IfcProfileTypeEnum.NULL, IfcId.Null or 0.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> entry_profileType_1))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from {s}"); entry_profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entry_profileName_2))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); entry_profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entry_position_3))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); entry_position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entry_bottomXDim_4))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); entry_bottomXDim_4 = new Entry<double>(DataEntry.Null, 0); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entry_topXDim_5))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); entry_topXDim_5 = new Entry<double>(DataEntry.Null, 0); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entry_yDim_6))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); entry_yDim_6 = new Entry<double>(DataEntry.Null, 0); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> entry_topXOffset_7))
            { r = false; Messages.Handle(Type.Warning, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); entry_topXOffset_7 = new Entry<double>(DataEntry.Null, 0); }
            // Goes through the public constructor, so the object is added to database under id
            // even when r is false.
            return (r,new IfcTrapeziumProfileDef(database, id, entry_profileType_1, entry_profileName_2, entry_position_3, entry_bottomXDim_4, entry_topXDim_5, entry_yDim_6, entry_topXOffset_7));
        }
        /// <summary>
        /// Emits one STEP instance line with attributes in declaration order. ProfileName is
        /// written via SelectToIfcString with the owning database, so Database must be set.
        /// </summary>
        public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCTRAPEZIUMPROFILEDEF({ProfileType.ToIfcString()},{ProfileName.SelectToIfcString(Database!)},{Position.ToIfcString()},{BottomXDim.ToIfcString()},{TopXDim.ToIfcString()},{YDim.ToIfcString()},{TopXOffset.ToIfcString()});";
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Rebuilds this object in other. Its own id and the two reference attributes are
        /// translated through map, while the enum and the four doubles are carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var profileName_2=ProfileName.IfcIdCopy(map);
            var position_3=Position.IfcIdCopy(map);
            // Building through the public constructor is what places the copy into other.
            IfcTrapeziumProfileDef result=new IfcTrapeziumProfileDef(other, id, this.ProfileType, profileName_2, position_3, this.BottomXDim, this.TopXDim, this.YDim, this.TopXOffset);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        public override bool SameContent(IIfcBase? item)
        {
            // Uses == on every attribute, so references match only when their identifiers are
            // equal. Two profiles pointing at equal but differently numbered objects differ here,
            // though DeepEquals can accept them.
            if ((item != null)&&(item is IfcTrapeziumProfileDef other)&&(this.ProfileType==other.ProfileType)&&(this.ProfileName==other.ProfileName)&&(this.Position==other.Position)&&(this.BottomXDim==other.BottomXDim)&&(this.TopXDim==other.TopXDim)&&(this.YDim==other.YDim)&&(this.TopXOffset==other.TopXOffset))
                return true;

            return false;
        }
        /// <summary>
        /// Attributes are fed in declaration order, and reordering these calls changes the hash of
        /// every object.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomXDim_4, Entry<double> topXDim_5, Entry<double> yDim_6, Entry<double> topXOffset_7)
        {
            Crc32 result=new Crc32();
            result.Add((byte)profileType_1.Data);
            // The enum value is hashed only when the entry holds a value. Any other state hashes
            // just its state byte, whatever enum value is left in the entry.
            if(profileType_1.Data==DataEntry.Value) result.Add((byte)profileType_1.Value);
            ImportIO.Add(result, profileName_2);
            ImportIO.Add(result, position_3);
            ImportIO.Add(result, bottomXDim_4);
            ImportIO.Add(result, topXDim_5);
            ImportIO.Add(result, yDim_6);
            ImportIO.Add(result, topXOffset_7);
            return result.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, references are hashed through AddDeepHash with the database
        /// and the add-on map, so objects that point at equivalent objects under different
        /// identifiers can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var result = new Crc32();
            result.Add((byte)ProfileType.Data);
            if(ProfileType.Data==DataEntry.Value) result.Add((byte)ProfileType.Value);
            result.AddDeepHash(Database, ProfileName, addOns);
            result.AddDeepHash(Database, Position, addOns);
            ImportIO.Add(result, BottomXDim);
            ImportIO.Add(result, TopXDim);
            ImportIO.Add(result, YDim);
            ImportIO.Add(result, TopXOffset);
            // A null map or an id with no entry gives a null add-on list.
            var setAddOns = addOns!=null&&addOns.TryGetValue(this.IfcId, out var tmp)?tmp:null;
            // The add-on set is hashed last, after all attributes.
            result.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, setAddOns, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Returns false at the first attribute that differs, in declaration order. The two
        /// references are compared across this and the other object's databases, which need not be
        /// the same, and the add-on sets are checked last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item==null) return false;
            if (!(item is IfcTrapeziumProfileDef other)) return false;

            if (this.ProfileType!=other.ProfileType) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
            if (this.BottomXDim!=other.BottomXDim) return false;
            if (this.TopXDim!=other.TopXDim) return false;
            if (this.YDim!=other.YDim) return false;
            if (this.TopXOffset!=other.TopXOffset) return false;
            // Each side looks up its add-on list in its own map under its own id. A null map or a
            // missing key gives null.
            var thisSetAddOns = thisAddOns!=null&&thisAddOns.TryGetValue(this.IfcId, out var tmpThis)?tmpThis:null;
            var otherSetAddOns = itemAddOns!=null&&itemAddOns.TryGetValue(other.IfcId, out var tmpOther)?tmpOther:null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisSetAddOns, thisAddOns, other.Database, otherSetAddOns, itemAddOns, true);
        }       
    }
}
