using Obtevia;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using IfcId = NotIfc.IfcId;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> InnerCurves;

        public override IfcClassId ClassId() { return IfcClassId.IfcArbitraryProfileDefWithVoids; }

        public IfcArbitraryProfileDefWithVoids(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4
        ) : this(database, id, profileType_1, profileName_2, outerCurve_3, innerCurves_4, ComputeContentHash(profileType_1, profileName_2, outerCurve_3, innerCurves_4))
        {
            AddToDatabase();
        }

        IfcArbitraryProfileDefWithVoids(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4,
            uint contentHash
        ) : base(database, id, profileType_1, profileName_2, outerCurve_3, contentHash)
        {
            InnerCurves = innerCurves_4;
        }

        public static IfcArbitraryProfileDefWithVoids Spawn(IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4
        )
        {
            var _c_ = ComputeContentHash(profileType_1, profileName_2, outerCurve_3, innerCurves_4);
            var _e_ = db.ExistingIfcId(new IfcArbitraryProfileDefWithVoids(null, IfcId.Null, profileType_1, profileName_2, outerCurve_3, innerCurves_4, _c_));
            if (_e_ != null)
            {
                var _m_ = _e_.Min(x => x.Id);
                return (IfcArbitraryProfileDefWithVoids)db.GetObject(new IfcId(_m_));
            }
            var _s_ = new IfcArbitraryProfileDefWithVoids(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, outerCurve_3, innerCurves_4, _c_);
            _s_.AddToDatabase();
            return _s_;
        }

        public static (bool, IfcBase) TryArbitraryProfileDefWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid ci, List<string> data)
        {
            bool _parsedOk_ = true;
            string _s_;
            _s_ = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(_s_, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                _parsedOk_ = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + _s_);
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            _s_ = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(_s_, out Entry<IfcId> profileName_2))
            {
                _parsedOk_ = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + _s_);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            _s_ = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(_s_, out Entry<IfcId> outerCurve_3))
            {
                _parsedOk_ = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + _s_);
                outerCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            _s_ = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(_s_, out Entry<ReadOnlyCollection<IfcId>> innerCurves_4))
            {
                _parsedOk_ = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + _s_);
                innerCurves_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (_parsedOk_, new IfcArbitraryProfileDefWithVoids(database, id, profileType_1, profileName_2, outerCurve_3, innerCurves_4));
        }

        public override string ToString()
        {
            return
                IfcId.ToIfcString() + "= IFCARBITRARYPROFILEDEFWITHVOIDS("
                + ImportIO.ToIfcString(ProfileType) + ","
                + ImportIO.SelectToIfcString(ProfileName, Database) + ","
                + ImportIO.ToIfcString(OuterCurve) + ","
                + ImportIO.ToIfcString(InnerCurves) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var _i_ in base.ReferencedIfcIds())
            {
                yield return _i_;
            }
            if (InnerCurves.Data == DataEntry.Value && InnerCurves.Value != null)
            {
                foreach (var _id_ in InnerCurves.Value.Where(id => !id.IsNull))
                {
                    yield return _id_;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var _id_ = IfcId.IfcIdCopy(map);
            var _profileName_2_ = ProfileName.IfcIdCopy(map);
            var _outerCurve_3_ = OuterCurve.IfcIdCopy(map);
            var _innerCurves_4_ = InnerCurves.IfcIdCopy(map);
            new IfcArbitraryProfileDefWithVoids(other, _id_, ProfileType, _profileName_2_, _outerCurve_3_, _innerCurves_4_);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var _other_ = item as IfcArbitraryProfileDefWithVoids;
            if (_other_ == null) return false;
            if (ProfileType != _other_.ProfileType) return false;
            if (ProfileName != _other_.ProfileName) return false;
            if (OuterCurve != _other_.OuterCurve) return false;
            if (!InnerCurves.ContentEqualsExpressSet(_other_.InnerCurves)) return false;
            return true;
        }

        private static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4
        )
        {
            var _hash_ = new Crc32();
            _hash_.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) { _hash_.Add((byte)profileType_1.Value); }
            _hash_.Add(profileName_2);
            _hash_.Add(outerCurve_3);
            _hash_.AddExpressSet(innerCurves_4);
            return _hash_.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var _hash_ = new Crc32();
            _hash_.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) { _hash_.Add((byte)ProfileType.Value); }
            _hash_.AddDeepHash((IfcDataStorage)Database, ProfileName, addOns);
            _hash_.AddDeepHash((IfcDataStorage)Database, OuterCurve, addOns);
            _hash_.AddDeepHashExpressSet(Database, InnerCurves, addOns);
            var _addOnList_ = addOns != null && addOns.TryGetValue(this.IfcId, out var _list_) ? _list_ : null;
            _hash_.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOnList_, addOns, true));
            return _hash_.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var _other_ = item as IfcArbitraryProfileDefWithVoids;
            if (_other_ == null) return false;
            if (ProfileType != _other_.ProfileType) return false;
            if (!((IfcDataStorage)Database).DeepEquals(ProfileName, thisAddOns, (IfcDataStorage)_other_.Database, _other_.ProfileName, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(OuterCurve, thisAddOns, (IfcDataStorage)_other_.Database, _other_.OuterCurve, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(InnerCurves, thisAddOns, _other_.Database, _other_.InnerCurves, itemAddOns)) return false;

            var _thisList_ = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var _t_) ? _t_ : null;
            var _itemList_ = itemAddOns != null && itemAddOns.TryGetValue(_other_.IfcId, out var _o_) ? _o_ : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisList_, thisAddOns, _other_.Database, _itemList_, itemAddOns, true);
        }
    }

}
