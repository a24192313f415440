/*
 * Represents a profile definition that refers to a parent profile, an operator and a label, on top
 * of the ProfileType and ProfileName held by the IfcProfileDef base. Objects come from the public
 * constructor, which registers at once, from Spawn, which first looks for an equal stored object,
 * or from the string parser, which reads five positional fields. ComputeContentHash and
 * SameContent cover all five fields and are kept at construction for duplicate lookup. DeepHash
 * and DeepEquals treat the ProfileType enum as a plain value and hand every IfcId reference, with
 * its database and the add-on map, to the deep-comparison helpers. Reference walking and copying
 * go through the same id-bearing fields, and copying also includes ProfileName from the base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Objectified IfcDerivedProfileDef.
	/// </summary>
	public sealed class IfcDerivedProfileDef : IfcProfileDef
	{
		/// <inheritdoc />
		[DebuggerStepThrough]
		public override IfcClassId ClassId() => IfcClassId.IfcDerivedProfileDef;

		/// <summary>
		/// Parent, operator and label are stored here; ProfileType and ProfileName are passed to
		/// the base constructor and read back through inherited members.
		/// </summary>
		public readonly Entry<IfcId> ParentProfile;
		public readonly Entry<IfcId> Operator;
		public readonly Entry<IfcId> Label;

		public IfcDerivedProfileDef(IfcDatabase database, IfcId id
			, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
			: this(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5))
		{
			// Registration runs after the private constructor, so all five fields and the content
			// hash are set before the object enters the database.
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields without registering; Spawn builds its lookup probe with this constructor,
		/// using a null database and IfcId.Null.
		/// </summary>
		private IfcDerivedProfileDef(IfcDatabase database, IfcId id
			, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5, uint contentHash)
			: base(database, id, profileType_1, profileName_2, contentHash)
		{
			ParentProfile = parentProfile_3;
			Operator = operator_4;
			Label = label_5;
		}

		public static IfcDerivedProfileDef Spawn(IfcDatabase db
			, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
		{
			// The hash has to be computed before the probe is built, because the probe and the
			// eventual new object share the same value c.
			var c = ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5);
			var ids = db.ExistingIfcId(new IfcDerivedProfileDef(null, IfcId.Null,
				profileType_1, profileName_2, parentProfile_3, operator_4, label_5, c));
			if (ids != null)
			{
				// When equal objects exist, the one with the smallest id is returned, e.g. ids 5,
				// 9 and 30 give object 5, so repeated Spawn calls keep returning one instance.
				return (IfcDerivedProfileDef) db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
			}
			// The new id is one above the current maximum, e.g. 101 when MaxIfcId returns 100;
			// registration follows explicitly because this private constructor does not register.
			var item = new IfcDerivedProfileDef(db, new IfcId(db.MaxIfcId() + 1),
				profileType_1, profileName_2, parentProfile_3, operator_4, label_5, c);
			item.AddToDatabase();
			return item;
		}

		public static (bool, IfcBase) TryDerivedProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			var success = true;
			string valueString;
			// Fields are read by position; an index past the end is read as "$", the STEP unset
			// marker, so records with fewer than five fields still parse.
			valueString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                // A failed field is logged, replaced by a Null entry (the NULL member for the
                // enum) and parsing moves on, so one bad field neither stops the others nor
                // prevents the object from being built.
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {valueString}");
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
			valueString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> profileName_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {valueString}");
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			valueString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> parentProfile_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {valueString}");
                parentProfile_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			valueString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> operator_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {valueString}");
                operator_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			valueString = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> label_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {valueString}");
                label_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor registers the object even when success is false, so the
            // caller gets a registered object together with a failure flag.
            return (success, new IfcDerivedProfileDef(database, id
				, profileType_1, profileName_2, parentProfile_3, operator_4, label_5));
		}

		/// <inheritdoc />
		public override string ToString()
		{
			var s = ImportIO.ToIfcString(this.IfcId) + "= IFCDERIVEDPROFILEDEF(";
			s += ImportIO.ToIfcString(this.ProfileType) + ",";
			// ProfileName and Label are written in SELECT form, while ParentProfile and Operator
			// use the plain IfcId form.
			s += ImportIO.SelectToIfcString(ProfileName, this.Database) + ",";
			s += ImportIO.ToIfcString(ParentProfile) + ",";
			s += ImportIO.ToIfcString(Operator) + ",";
			s += ImportIO.SelectToIfcString(Label, this.Database);
			s += ");";
			return s;
		}

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The base references come first, then this class's three fields; each is yielded only
			// when its Data state is Value and its id is not null.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (ParentProfile.Data == DataEntry.Value)
            {
				var id = ParentProfile.Value;
				if (!id.IsNull)
                {
					yield return ParentProfile.Value;
                }
            }
			if (Operator.Data == DataEntry.Value)
            {
				var id = Operator.Value;
				if (!id.IsNull)
                {
					yield return Operator.Value;
                }
            }
			if (Label.Data == DataEntry.Value)
            {
				var id = Label.Value;
				if (!id.IsNull)
                {
					yield return Label.Value;
                }
            }
		}

		/// <inheritdoc />
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Only id-bearing fields are mapped; ProfileType is an enum with no reference, so the
			// copy receives it unchanged.
			var iid = this.IfcId.IfcIdCopy(map);
			var profileName_2 = ProfileName.IfcIdCopy(map);
			var parentProfile_3 = ParentProfile.IfcIdCopy(map);
			var operator_4 = Operator.IfcIdCopy(map);
			var label_5 = Label.IfcIdCopy(map);
			new IfcDerivedProfileDef(other, iid, ProfileType, profileName_2, parentProfile_3, operator_4, label_5);
		}

		/// <inheritdoc />
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <inheritdoc />
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcDerivedProfileDef other)
			{
				// Field-by-field equality over all five entries, base fields included; this is the
				// test that pairs with the content hash for duplicate detection.
				return ProfileType == other.ProfileType
				 && ProfileName == other.ProfileName
				 && ParentProfile == other.ParentProfile
				 && Operator == other.Operator
				 && Label == other.Label;
			}
			else
			{
				return false;
			}
		}

		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
		{
			var h = new Crc32();
			// The enum contributes its Data state byte and, only when a value is present, its
			// value byte, so an unset enum adds one byte and a set one adds two.
			h.Add((byte) profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value)
			{
				h.Add((byte) profileType_1.Value);
			}
			ImportIO.Add(h, profileName_2);
			ImportIO.Add(h, parentProfile_3);
			ImportIO.Add(h, operator_4);
			ImportIO.Add(h, label_5);
			return h.Inverse;
		}


		#region deepcomparison

		/// <inheritdoc />
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		} // always

		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			// The enum is hashed the same way as in ComputeContentHash, while the four references
			// are hashed through ImportDeepComparison with the database and add-on map.
			h.Add((byte) ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value)
			{
				h.Add((byte) ProfileType.Value);
			}
			ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, ParentProfile, addOns);
			ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, Operator, addOns);
			ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, Label, addOns);

			// Add-ons are found by this object's own IfcId; when the map is null or has no entry,
			// null is passed on.
			var addOned_methods = (addOns != null && addOns.TryGetValue(IfcId, out var addOned)
	                                       ? addOned
	                                       : null);
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOned_methods, addOns, true));

			return h.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcDerivedProfileDef other)) return false;
			// The enum holds no reference, so a direct comparison is enough and rejects a mismatch
			// before any deep comparison runs.
			if (this.ProfileType != other.ProfileType) return false;
            // The references are compared in declaration order and the method returns false at the
            // first one that differs.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, ProfileName, thisAddOns, (IfcDataStorage) other.Database, other.ProfileName, itemAddOns)){return false;}
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, ParentProfile, thisAddOns, (IfcDataStorage) other.Database, other.ParentProfile, itemAddOns)){return false;}
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, Operator, thisAddOns, (IfcDataStorage) other.Database, other.Operator, itemAddOns)){return false;}
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, Label, thisAddOns, (IfcDataStorage) other.Database, other.Label, itemAddOns)){return false;}

            var this_addOned_methods = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_addOned)
                                        ? this_addOned
                                        : null);

			var other_addOned_methods = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var other_addOned)
                                         ? other_addOned
                                         : null);
			// The add-on lists of both sides are compared last, each taken from its own map under
			// its own object's id.
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, this_addOned_methods, thisAddOns, other.Database, other_addOned_methods, itemAddOns, true)) return false;

			return true;
		}
		#endregion

}
}
