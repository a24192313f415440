using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3;
/// <summary>
/// The center line profile is a specialization of the arbitrary open profile with an embedded thickness for the profile. The advantage of using a profile definition instead of a surface definition is the possibility of providing a constant thickness.
/// </summary>
/// <param name="ProfileType">ProfileType
/// . The type of profile. Only selected geometric profile types are defined so far.
/// </param>
/// <param name="ProfileName">ProfileName
/// . A descriptive name for a profile that has been derived or has been defined
/// for geometric representation. It is used to label derived profiles or catalogue profiles.
/// </param>
/// <param name="Curve">Curve
/// . The bounded curve that represents the center line of the profile.
/// </param>
/// <param name="Thickness">Thickness
/// . The constant thickness of the profile along the center line.
/// </param>
public sealed class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef
{
    /// <summary>
    /// Param Thickness.
    /// 
    /// The constant thickness of the profile along the center line.
    /// </summary>
	public readonly Entry<double> Thickness;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public override IfcClassId ClassId() => IfcClassId.IfcCenterLineProfileDef;

	/// <summary>
	/// Regular constructor for IfcCenterLineProfileDef.
	/// </summary>
	public IfcCenterLineProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4) : this(database, id, profileType_1, profileName_2, curve_3, thickness_4, ComputeContentHash(profileType_1, profileName_2, curve_3, thickness_4)) { AddToDatabase(); }

	private IfcCenterLineProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4, uint contentHash) : base(database, id, profileType_1, profileName_2, curve_3, contentHash)
	{
		Thickness = thickness_4;
	}


    /// <summary>
    /// Check if there is an object that is the same, only one IfcId differ, otherwise make a new entry in the database.
    /// </summary>
    /// <param name="db">The database</param>
	public static IfcCenterLineProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4)
	{
		uint contentHash = ComputeContentHash(profileType_1 , profileName_2 , curve_3, thickness_4);
		// The probe is not registered; it only carries the content and precomputed hash used to
		// find a duplicate.
		IEnumerable<IfcId> existingObject = db.ExistingIfcId(new IfcCenterLineProfileDef(null! /* This is okay, db is not used in hash compare */, IfcId.Null, profileType_1 , profileName_2 , curve_3, thickness_4, contentHash));
		if (existingObject != null)
		{
			// The lowest matching id is taken so the same existing entity is returned each time.
			return (IfcCenterLineProfileDef)db.GetObject(new IfcId(existingObject.Min(x => x.Id)));
		}
		// New ids are one above the current maximum, e.g. 8 after 7.
		IfcCenterLineProfileDef item = new IfcCenterLineProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, curve_3, thickness_4, contentHash);
		item.AddToDatabase();
		return item;
	}

	/// <summary>
	/// Convert string data into IfcCenterLineProfileDef object
	/// </summary>
	public static (bool, IfcBase) TryCenterLineProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
	{
		bool result = true;
		string part;
		// Absent trailing attributes read as "$", i.e. null.
		part = 0 < data.Count ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcProfileTypeEnum> profileType_1))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCenterLineProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {part}");
			// A failed parse leaves the type null and marks the result as failed, but the
			// remaining attributes are still parsed.
			profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
		}
		part = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> profileName_2))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCenterLineProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
			profileName_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		part = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> curve_3))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCenterLineProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
			curve_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		part = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<double> thickness_4))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCenterLineProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {part}");
			thickness_4 = new Entry<double>(DataEntry.Null, 0);
		}
		// The entity is registered even if some attributes failed to parse.
		return (result, new IfcCenterLineProfileDef(database, id, profileType_1, profileName_2, curve_3, thickness_4));
	}

	/// <summary>
	/// Convert this object to STEP format string
	/// </summary>
	public override string ToString()
	{
		return  ImportIO.ToIfcString(IfcId) + "= IFCCENTERLINEPROFILEDEF(" +
			 ImportIO.ToIfcString(ProfileType) + "," +
			 ImportIO.SelectToIfcString(ProfileName, Database) + "," +
			 ImportIO.ToIfcString(Curve) + "," +
			 ImportIO.ToIfcString(Thickness) + 
		");";
	}
	/// <summary>
	/// Retrieve a list of IfcIds to other objects reference
	/// </summary>
    [CallGraphUsedImplicitly]
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Thickness is a plain number, so the references are those of the base type.
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Copy this object with is references into another database
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		IfcId __ifcId = IfcId.IfcIdCopy(map);
		Entry<IfcId> profileName_2 = ProfileName.IfcIdCopy(map);
		Entry<IfcId> curve_3 = Curve.IfcIdCopy(map);
		// ProfileType and Thickness carry no references and are copied unchanged; creating the
		// object registers it in the other database.
		IfcCenterLineProfileDef __item = new IfcCenterLineProfileDef(other, __ifcId, ProfileType, profileName_2, curve_3, Thickness);
	}
	/// <summary>
	/// Compares to another IfcCenterLineProfileDef and returns true if all attributes, except for IfcId, are the same
	/// </summary>
	public override bool SameData(IIfcBase item) => SameContent(item);
	/// <summary>
	/// Compares to another IfcCenterLineProfileDef and returns true if all attributes, except for IfcId, are the same
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (!(item is IfcCenterLineProfileDef other)) return false;
		if (ProfileType != other.ProfileType) return false;
		if (ProfileName != other.ProfileName) return false;
		if (Curve != other.Curve) return false;
		// Thickness is compared exactly, with no tolerance.
		if (Thickness != other.Thickness) return false;
		return true;
	}
    /// <summary>
    /// Compute to hash of data for this item
    /// </summary>
	private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4)
	{
		Obtevia.Crc32 crc = new();
		// The null/value flag is hashed before the enum, so a null type and a set type with value
		// 0 give different hashes.
		crc.Add((byte)profileType_1.Data);
		if (profileType_1.Data == DataEntry.Value)
			crc.Add((byte)profileType_1.Value);
		ImportIO.Add(crc, profileName_2);
		ImportIO.Add(crc, curve_3);
		ImportIO.Add(crc, thickness_4);
		return crc.Inverse;
	}
    [CallGraphUsedImplicitly]
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Compute a hash of the data for this object using attributes and recursions to traverse references
    /// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
	{
		Obtevia.Crc32 crc = new();
		// The enum is hashed the same way as in ComputeContentHash, flag first and value only when
		// present.
		crc.Add((byte)ProfileType.Data);
		if (ProfileType.Data == DataEntry.Value)
			crc.Add((byte)ProfileType.Value);
		ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Curve, addOns);
		ImportIO.Add(crc, Thickness);
        List<IfcId>? thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? values) ? values : null;
		// Add-ons registered for this id feed into the hash, so matching attributes alone do not
		// give equal deep hashes.
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Compare to another item using attributes and recursions to traverse references
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (item is not IfcCenterLineProfileDef itemTyped) return false;
		// ProfileType holds no reference, so a plain comparison is enough, while ProfileName and
		// Curve are compared through what they point to.
		if (ProfileType != itemTyped.ProfileType) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, itemTyped.Database, itemTyped.ProfileName, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Curve, thisAddOns, itemTyped.Database, itemTyped.Curve, itemAddOns)) return false;
		if (Thickness != itemTyped.Thickness) return false;
        List<IfcId>? thisAddOnsValues = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList) ? thisAddOnsList : null;
		List<IfcId>? itemAddOnsValues = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out List<IfcId> itemAddOnsList) ? itemAddOnsList : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsValues, thisAddOns, itemTyped.Database, itemAddOnsValues, itemAddOns, true);
	}
}
