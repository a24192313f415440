using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
    public sealed class IfcFontStyle : IfcBase, IIfcInline
    {
        #region Fields
        public readonly IfcId Value; 
        #endregion

        #region Convenience Properties
        public string String => Database.GetString(Value); 
        #endregion

        public override IfcClassId ClassId() => IfcClassId.IfcFontStyle;

        #region IsValid
        
        public static readonly HashSet<string> Options = new HashSet<string>() { "normal", "italic", "oblique" };

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }

        #endregion

        #region Constructors
        internal IfcFontStyle(IfcDatabase db, IfcId ifcId, IfcId value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        private IfcFontStyle(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }
        #endregion

        #region Spawn
        public static IfcFontStyle Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = ImportIO.ContentHash(value);
            var existingId = db.ExistingIfcId(new IfcFontStyle(null, IfcId.Null, value, contentHash));
            if (existingId != null)
            {
                return (IfcFontStyle)db.GetObject(existingId.First());
            }
            var result = new IfcFontStyle(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }
        #endregion

        #region Methods

        #region Base

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield return Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcFontStyle(other,
                ifcId: IfcId.IfcIdCopy(map),
                value: Value.IfcIdCopy(map));
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var value = Value.IfcIdSpawn(Database, thisAddOns,
                    target, targetAddOns, map);
                var newParent = Spawn(target, value);
                map.Add(IfcId, newParent.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override string ToString()
        {
            var value1 = (IfcBase)Database.GetObject(Value);
            return $"IFCFONTSTYLE({value1.ToString()})";
        }

        #endregion
        #region IIfcBase

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcFontStyle i && Value == i.Value;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>(); 
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return String.ContentHash();
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return item is IfcFontStyle i && String == i.String;
        }
        #endregion
        #endregion
    }
} // namespace NotIfc
