using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3;
/// <summary>
/// A Cartesian transformation operator allows two Cartesian coordinate systems with equal dimensionality and different scaling factors on the axes to be related.
/// </summary>
/// <param name="Axis1">Axis1
/// . The Axis1 gives the direction of the first axis. It is an optional
/// attribute. If it is not provided, the first axis of the right-handed Cartesian coordinate system
/// is assumed, representing the X-Axis.
/// </param>
/// <param name="Axis2">Axis2
/// . The Axis2 gives the direction of the second axis. It is an optional
/// attribute. If it is not provided, the second axis of the right-handed Cartesian coordinate system
/// is assumed, representing the Y-Axis.
/// </param>
/// <param name="LocalOrigin">LocalOrigin
/// . The local origin is the point in the parent coordinate system that is the new
/// coordinate system’s origin.
/// </param>
/// <param name="Scale">Scale
/// . The scale factor for the first axis.
/// </param>
/// <param name="Axis3">Axis3
/// . The Axis3 gives the direction of the third
/// axis. It is an optional attribute. If it is not provided, the third axis of the right-handed Cartesian
/// coordinate system is assumed, representing the Z-Axis.
/// </param>
/// <param name="Scale2">Scale2
/// . The scale factor for the second axis; it is a unitless factor.
/// </param>
/// <param name="Scale3">Scale3
/// . The scale factor for the third axis; it is a unitless factor.
/// </param>
public sealed class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
{
    /// <summary>
    /// Param Scale2.
    /// 
    /// The scale factor for the second axis; it is a unitless factor.
    /// </summary>
	public readonly Entry<double> Scale2;

    /// <summary>
    /// Param Scale3.
    /// 
    /// The scale factor for the third axis; it is a unitless factor.
    /// </summary>
	public readonly Entry<double> Scale3;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator3DnonUniform;

	/// <summary>
	/// Regular constructor for IfcCartesianTransformationOperator3DnonUniform.
	/// </summary>
	public IfcCartesianTransformationOperator3DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7) : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7)) { AddToDatabase(); }

	private IfcCartesianTransformationOperator3DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7, uint contentHash) : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, contentHash)
	{
		Scale2 = scale2_6;
		Scale3 = scale3_7;
	}


    /// <summary>
    /// Check if there is an object that is the same, only one IfcId differ, otherwise make a new entry in the database.
    /// </summary>
    /// <param name="db">The database</param>
	public static IfcCartesianTransformationOperator3DnonUniform Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7)
	{
		uint contentHash = ComputeContentHash(axis1_1 , axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7);
		// The probe object is built with the private constructor, so it is never added to the
		// database; only its content and hash are used for the lookup.
		IEnumerable<IfcId> existingObject = db.ExistingIfcId(new IfcCartesianTransformationOperator3DnonUniform(null! /* This is okay, db is not used in hash compare */, IfcId.Null, axis1_1 , axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, contentHash));
		if (existingObject != null)
		{
			// Several entities can share this content; the lowest IfcId is returned so repeated
			// calls always yield the same existing object.
			return (IfcCartesianTransformationOperator3DnonUniform)db.GetObject(new IfcId(existingObject.Min(x => x.Id)));
		}
		// A new entity takes the next id after the current maximum, e.g. 41 when the highest id is
		// 40.
		IfcCartesianTransformationOperator3DnonUniform item = new IfcCartesianTransformationOperator3DnonUniform(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, contentHash);
		// The private constructor does not register the entity, so it is added here once no match
		// was found.
		item.AddToDatabase();
		return item;
	}

	/// <summary>
	/// Convert string data into IfcCartesianTransformationOperator3DnonUniform object
	/// </summary>
	public static (bool, IfcBase) TryCartesianTransformationOperator3DnonUniformFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
	{
		bool result = true;
		string part;
		// A missing trailing attribute is read as "$", the STEP null marker, so short attribute
		// lists parse as null rather than failing.
		part = 0 < data.Count ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> axis1_1))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
			// On a parse error the attribute is set to null, the error is reported and parsing
			// goes on, so every attribute is checked and the entity is still built; the returned
			// flag tells the caller it is incomplete.
			axis1_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		part = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> axis2_2))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
			axis2_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		part = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> localOrigin_3))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
			localOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		part = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<double> scale_4))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {part}");
			// The 0 here is only the payload of a null entry; the DataEntry.Null flag is what
			// marks the value as absent.
			scale_4 = new Entry<double>(DataEntry.Null, 0);
		}
		part = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> axis3_5))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
			axis3_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		part = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<double> scale2_6))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {part}");
			scale2_6 = new Entry<double>(DataEntry.Null, 0);
		}
		part = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(part, out Entry<double> scale3_7))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, $"IfcCartesianTransformationOperator3DnonUniform {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {part}");
			scale3_7 = new Entry<double>(DataEntry.Null, 0);
		}
		// The entity is created and registered even when result is false.
		return (result, new IfcCartesianTransformationOperator3DnonUniform(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7));
	}

	/// <summary>
	/// Convert this object to STEP format string
	/// </summary>
	public override string ToString()
	{
		// Attributes are written in the same order they are read in, Axis1 through Scale3, so
		// output read back gives the same entity.
		return  ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANTRANSFORMATIONOPERATOR3DNONUNIFORM(" +
			 ImportIO.ToIfcString(Axis1) + "," +
			 ImportIO.ToIfcString(Axis2) + "," +
			 ImportIO.ToIfcString(LocalOrigin) + "," +
			 ImportIO.ToIfcString(Scale) + "," +
			 ImportIO.ToIfcString(Axis3) + "," +
			 ImportIO.ToIfcString(Scale2) + "," +
			 ImportIO.ToIfcString(Scale3) + 
		");";
	}
	/// <summary>
	/// Retrieve a list of IfcIds to other objects reference
	/// </summary>
    [CallGraphUsedImplicitly]
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// This type adds only numeric attributes, so the references are exactly those of the base
		// type.
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Copy this object with is references into another database
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Every referenced id must already be in map, so referenced entities have to be copied
		// before this one.
		IfcId __ifcId = IfcId.IfcIdCopy(map);
		Entry<IfcId> axis1_1 = Axis1.IfcIdCopy(map);
		Entry<IfcId> axis2_2 = Axis2.IfcIdCopy(map);
		Entry<IfcId> localOrigin_3 = LocalOrigin.IfcIdCopy(map);
		Entry<IfcId> axis3_5 = Axis3.IfcIdCopy(map);
		// The scales are copied as they are; only references are remapped through map. The entity
		// is created only for its side effect of registering in the other database.
		IfcCartesianTransformationOperator3DnonUniform __item = new IfcCartesianTransformationOperator3DnonUniform(other, __ifcId, axis1_1, axis2_2, localOrigin_3, Scale, axis3_5, Scale2, Scale3);
	}
	/// <summary>
	/// Compares to another IfcCartesianTransformationOperator3DnonUniform and returns true if all attributes, except for IfcId, are the same
	/// </summary>
	public override bool SameData(IIfcBase item) => SameContent(item);
	/// <summary>
	/// Compares to another IfcCartesianTransformationOperator3DnonUniform and returns true if all attributes, except for IfcId, are the same
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (!(item is IfcCartesianTransformationOperator3DnonUniform other)) return false;
		if (Axis1 != other.Axis1) return false;
		if (Axis2 != other.Axis2) return false;
		if (LocalOrigin != other.LocalOrigin) return false;
		// Scales are compared exactly, so values that differ only by rounding count as different
		// content.
		if (Scale != other.Scale) return false;
		if (Axis3 != other.Axis3) return false;
		if (Scale2 != other.Scale2) return false;
		if (Scale3 != other.Scale3) return false;
		return true;
	}
    /// <summary>
    /// Compute to hash of data for this item
    /// </summary>
	private static uint ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7)
	{
		Obtevia.Crc32 crc = new();
		ImportIO.Add(crc, axis1_1);
		ImportIO.Add(crc, axis2_2);
		ImportIO.Add(crc, localOrigin_3);
		// The hash covers the same attributes in the same order as SameContent, so equal content
		// always gives equal hashes; changing the order changes every stored hash.
		ImportIO.Add(crc, scale_4);
		ImportIO.Add(crc, axis3_5);
		ImportIO.Add(crc, scale2_6);
		ImportIO.Add(crc, scale3_7);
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
		// References are hashed by the content of the entities they point to, not by their ids, so
		// equal structures in different databases hash alike.
		ImportDeepComparison.AddDeepHash(crc, Database, Axis1, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Axis2, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, LocalOrigin, addOns);
		ImportIO.Add(crc, Scale);
		ImportDeepComparison.AddDeepHash(crc, Database, Axis3, addOns);
		ImportIO.Add(crc, Scale2);
		ImportIO.Add(crc, Scale3);
        List<IfcId>? thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? values) ? values : null;
		// Add-on entities attached to this one are hashed too, so objects with different add-ons
		// differ even when their attributes match.
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Compare to another item using attributes and recursions to traverse references
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (item is not IfcCartesianTransformationOperator3DnonUniform itemTyped) return false;
		// Deep comparison resolves references in each side's own database, so the two items may
		// live in different databases with different ids.
		if (!ImportDeepComparison.DeepEquals(Database, Axis1, thisAddOns, itemTyped.Database, itemTyped.Axis1, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Axis2, thisAddOns, itemTyped.Database, itemTyped.Axis2, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, LocalOrigin, thisAddOns, itemTyped.Database, itemTyped.LocalOrigin, itemAddOns)) return false;
		if (Scale != itemTyped.Scale) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Axis3, thisAddOns, itemTyped.Database, itemTyped.Axis3, itemAddOns)) return false;
		if (Scale2 != itemTyped.Scale2) return false;
		if (Scale3 != itemTyped.Scale3) return false;
        // The add-on lists are looked up by each side's own IfcId, since the two items need not
        // share ids.
        List<IfcId>? thisAddOnsValues = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList) ? thisAddOnsList : null;
		List<IfcId>? itemAddOnsValues = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out List<IfcId> itemAddOnsList) ? itemAddOnsList : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsValues, thisAddOns, itemTyped.Database, itemAddOnsValues, itemAddOns, true);
	}
}
