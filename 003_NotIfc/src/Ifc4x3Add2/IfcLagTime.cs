/*
 * Holds a lag time record in an IfcDatabase, adding a LagValue reference and a DurationType enum
 * to the scheduling time data. It has no guid, so identity rests on content: Spawn reuses an
 * existing object with matching content, and SameData is the same as SameContent. A CRC32 content
 * hash over all five attributes is computed before construction and passed to the base class.
 * Parsing, ToString, copying and the deep comparison all walk the attributes in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcLagTime : IfcSchedulingTime
    {
        public readonly Entry<IfcId> LagValue;
        public readonly Entry<IfcTaskDurationEnum> DurationType;

        public override IfcClassId ClassId() => IfcClassId.IfcLagTime;

/// <summary>
/// Registers the object once all fields are set; the private overload used by Spawn does not
/// register.
/// </summary>
public IfcLagTime(IfcDatabase database, IfcId id
, Entry<IfcId> name_1
, Entry<IfcDataOriginEnum> dataOrigin_2
, Entry<IfcId> userDefinedDataOrigin_3
, Entry<IfcId> lagValue_4
, Entry<IfcTaskDurationEnum> durationType_5
) : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5))
        {
AddToDatabase();
}

        private IfcLagTime(IfcDatabase database, IfcId id
, Entry<IfcId> name_1
, Entry<IfcDataOriginEnum> dataOrigin_2
, Entry<IfcId> userDefinedDataOrigin_3
, Entry<IfcId> lagValue_4
, Entry<IfcTaskDurationEnum> durationType_5
, uint contentHash) : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
 LagValue = lagValue_4;
 DurationType = durationType_5;
}

        /// <summary>
        /// Looks for an object with equal content before creating one. The probe is built with the
        /// private constructor, a null database and IfcId.Null, so it is never registered. If
        /// ExistingIfcId returns matches, the one with the lowest id is returned, e.g. ids 12 and 7
        /// give 7.
        /// </summary>
        public static IfcLagTime Spawn(IfcDatabase db, Entry<IfcId> name_1
, Entry<IfcDataOriginEnum> dataOrigin_2
, Entry<IfcId> userDefinedDataOrigin_3
, Entry<IfcId> lagValue_4
, Entry<IfcTaskDurationEnum> durationType_5
) 
		{
        var h = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5);
            var o = db.ExistingIfcId(new IfcLagTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5, h));
            if (o != null) {
                return (IfcLagTime)db.GetObject(new IfcId(o.Min(x => x.Id)));
            }
			// Reuses the hash computed above; AddToDatabase has to be called explicitly because
			// the private constructor does not register.
			var ifc = new IfcLagTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5, h);
			ifc.AddToDatabase();
			return ifc;

		}


/// <summary>
/// Reading starts at data[0] because there is no guid slot, so val0..val4 map straight to
/// name_1..durationType_5. A field that fails to parse logs a warning, becomes a Null entry and
/// clears the flag, but the object is still built and registered.
/// </summary>
public static (bool, IfcBase) TryLagTimeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
 var result = true; 
var txt0 = 0 < data.Count ? data[0] : "$"; 
            if (!ImportIO.TryFromIfcString(txt0, out Entry<IfcId> val0)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcLagTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt0}");
                val0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt1 = 1 < data.Count ? data[1] : "$"; 
            if (!ImportIO.TryFromIfcString(txt1, out Entry<IfcDataOriginEnum> val1)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcLagTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from {txt1}");
                val1 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }
            var txt2 = 2 < data.Count ? data[2] : "$"; 
            if (!ImportIO.TryFromIfcString(txt2, out Entry<IfcId> val2)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcLagTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt2}");
                val2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt3 = 3 < data.Count ? data[3] : "$"; 
            // LagValue is parsed with the select parser, which is given the database, and ToString
            // writes it back with SelectToIfcString.
            if (!ImportIO.TrySelectFromIfcString(txt3, database, out Entry<IfcId> val3)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcLagTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {txt3}");
                val3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt4 = 4 < data.Count ? data[4] : "$"; 
            if (!ImportIO.TryFromIfcString(txt4, out Entry<IfcTaskDurationEnum> val4)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcLagTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcTaskDurationEnum> from {txt4}");
                val4 = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL);
            }

 return (result, new IfcLagTime(database, id, val0, val1, val2, val3, val4));
}

        public override string ToString() {
var values = ImportIO.ToIfcString(IfcId) + "= IFCLAGTIME(";
values += ImportIO.SelectToIfcString(this.Name, Database) + ",";
values += ImportIO.ToIfcString(this.DataOrigin) + ",";
values += ImportIO.SelectToIfcString(this.UserDefinedDataOrigin, Database) + ",";
values += ImportIO.SelectToIfcString(this.LagValue, Database) + ",";
values += ImportIO.ToIfcString(this.DurationType) + ");";
return values;
        }

        /// <summary>
        /// Adds LagValue to the base ids only when it holds a value and that id is not IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
foreach (var id in base.ReferencedIfcIds()) { yield return id;}
if (LagValue.Data == DataEntry.Value) {
var id = LagValue.Value;
                if ( !id.IsNull)
            yield return LagValue.Value;
            }
        }

        /// <summary>
        /// The own id and the id attributes are remapped through map, while both enums are copied
        /// as they are; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var userDefinedDataOrigin = UserDefinedDataOrigin.IfcIdCopy(map);
            var lagValue = LagValue.IfcIdCopy(map);
new IfcLagTime(other, id, name, DataOrigin, userDefinedDataOrigin, lagValue, DurationType);
        }

        /// <summary>
        /// With no guid or owner history, data equality is the same as content equality.
        /// </summary>
        public override  bool SameData(IIfcBase? item)
        {
            return SameContent(item);
        }


        /// <summary>
        /// Ids are compared by value, not by what they reference; DeepEquals compares referenced
        /// content.
        /// </summary>
        public override  bool SameContent(IIfcBase? item)
        {
            if (item != null) {
                if (item is IfcLagTime t) {

if (Name == t.Name) {
if (DataOrigin == t.DataOrigin) {
if (UserDefinedDataOrigin == t.UserDefinedDataOrigin) {
if (LagValue == t.LagValue) {
return DurationType == t.DurationType;
}
}
}
}

                }
            }
            return false;
        }

        /// <summary>
        /// Covers all five attributes. Each enum is added as its Data flag byte, plus the value
        /// byte only when Data is Value. Spawn passes this hash together with its probe.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1
, Entry<IfcDataOriginEnum> dataOrigin_2
, Entry<IfcId> userDefinedDataOrigin_3
, Entry<IfcId> lagValue_4
, Entry<IfcTaskDurationEnum> durationType_5
		) {
			var hash = new Crc32();
			ImportIO.Add(hash, name_1);
hash.Add((byte)dataOrigin_2.Data);
if (dataOrigin_2.Data == DataEntry.Value) {
						hash.Add((byte)dataOrigin_2.Value);
				}
ImportIO.Add(hash, userDefinedDataOrigin_3);
ImportIO.Add(hash, lagValue_4);
hash.Add((byte)durationType_5.Data);
if (durationType_5.Data == DataEntry.Value) {
						hash.Add((byte)durationType_5.Value);
				}
			return hash.Inverse;
		}

        public override IEnumerable<IfcId> AddOnTo()
        {
return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows Name, UserDefinedDataOrigin and LagValue into Database and adds the enums
        /// directly, then adds the hash of the add-ons found under this object's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
{ ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns); }

hash.Add((byte)DataOrigin.Data);
if (DataOrigin.Data == DataEntry.Value) {
						hash.Add((byte)DataOrigin.Value);
				}
{ ImportDeepComparison.AddDeepHash(hash, Database, UserDefinedDataOrigin, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, LagValue, addOns); }

hash.Add((byte)DurationType.Data);
if (DurationType.Data == DataEntry.Value) {
						hash.Add((byte)DurationType.Value);
				}
var addon = addOns != null && addOns.TryGetValue(IfcId, out var myAddons) ? myAddons : null;
hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addon, addOns, true));
            return hash.Inverse; 
        }
        /// <summary>
        /// Stops at the first mismatch: enums are compared directly and ids by their referenced
        /// content in each side's database, and then both add-on lists must match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
if (item == null) { return false;}
if (!(item is IfcLagTime t)) { return false;}


{ if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) { return false;} }

if (DataOrigin != t.DataOrigin) { return false;}
{ if (!ImportDeepComparison.DeepEquals(this.Database, UserDefinedDataOrigin, thisAddOns, t.Database, t.UserDefinedDataOrigin, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, LagValue, thisAddOns, t.Database, t.LagValue, itemAddOns)) { return false;} }

if (DurationType != t.DurationType) { return false;}

var addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var myAddon) ? myAddon : null;
var titemAddon = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var titemAddon_1) ? titemAddon_1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addon, thisAddOns, t.Database, titemAddon, itemAddOns, true);
        }
    }
}
