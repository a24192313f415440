// This file has been automatically generated from buildifc's IFC.EXP file. Do not edit!

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcWindowLiningProperties : IfcPreDefinedPropertySet
	{
		#region Properties
		public readonly Entry<double> LiningDepth;
		public readonly Entry<double> LiningThickness;
		public readonly Entry<double> TransomThickness;
		public readonly Entry<double> MullionThickness;
		public readonly Entry<double> FirstTransomOffset;
		public readonly Entry<double> SecondTransomOffset;
		public readonly Entry<double> FirstMullionOffset;
		public readonly Entry<double> SecondMullionOffset;
		public readonly Entry<IfcId> ShapeAspectStyle;
		public readonly Entry<double> LiningOffset;
		public readonly Entry<double> LiningToPanelOffsetX;
		public readonly Entry<double> LiningToPanelOffsetY;
		#endregion //Properties

		#region BaseClass
		
		public override IfcClassId ClassId() => IfcClassId.IfcWindowLiningProperties;
		#endregion //BaseClass

		#region Constructor
		public IfcWindowLiningProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13, Entry<double> liningOffset_14, Entry<double> liningToPanelOffsetX_15, Entry<double> liningToPanelOffsetY_16) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14, liningToPanelOffsetX_15, liningToPanelOffsetY_16, ComputeContentHash(name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14, liningToPanelOffsetX_15, liningToPanelOffsetY_16))
		{
			AddToDatabase();
		}

		private IfcWindowLiningProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13, Entry<double> liningOffset_14, Entry<double> liningToPanelOffsetX_15, Entry<double> liningToPanelOffsetY_16, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			LiningDepth = liningDepth_5;
			LiningThickness = liningThickness_6;
			TransomThickness = transomThickness_7;
			MullionThickness = mullionThickness_8;
			FirstTransomOffset = firstTransomOffset_9;
			SecondTransomOffset = secondTransomOffset_10;
			FirstMullionOffset = firstMullionOffset_11;
			SecondMullionOffset = secondMullionOffset_12;
			ShapeAspectStyle = shapeAspectStyle_13;
			LiningOffset = liningOffset_14;
			LiningToPanelOffsetX = liningToPanelOffsetX_15;
			LiningToPanelOffsetY = liningToPanelOffsetY_16;
		}
		#endregion //Constructor

		#region Static Methods
		public static IfcWindowLiningProperties Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13, Entry<double> liningOffset_14, Entry<double> liningToPanelOffsetX_15, Entry<double> liningToPanelOffsetY_16)
		{
			
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new System.Exception("IfcWindowLiningProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcWindowLiningProperties(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14, liningToPanelOffsetX_15, liningToPanelOffsetY_16);
		}

		public static System.ValueTuple<bool, IfcBase> TryWindowLiningPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool fullyParsed = true;
			string s; // used to hold the string being decoded
			s = data.Count > 1 ? data[1] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<IfcId> from "+ s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<IfcId> from "+ s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<IfcId> from "+ s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> liningDepth_5))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				liningDepth_5 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 5 ? data[5] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> liningThickness_6))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				liningThickness_6 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 6 ? data[6] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> transomThickness_7))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				transomThickness_7 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 7 ? data[7] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> mullionThickness_8))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				mullionThickness_8 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 8 ? data[8] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> firstTransomOffset_9))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				firstTransomOffset_9 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 9 ? data[9] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> secondTransomOffset_10))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				secondTransomOffset_10 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 10 ? data[10] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> firstMullionOffset_11))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				firstMullionOffset_11 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 11 ? data[11] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> secondMullionOffset_12))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				secondMullionOffset_12 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 12 ? data[12] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> shapeAspectStyle_13))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<IfcId> from "+ s);
				shapeAspectStyle_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 13 ? data[13] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> liningOffset_14))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				liningOffset_14 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 14 ? data[14] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> liningToPanelOffsetX_15))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				liningToPanelOffsetX_15 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 15 ? data[15] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<double> liningToPanelOffsetY_16))
			{ 
				fullyParsed = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id)+ " : Cannot parse Entry<double> from "+ s);
				liningToPanelOffsetY_16 = new Entry<double>(DataEntry.Null, 0.0);
			}
			IfcBase entity = new IfcWindowLiningProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14, liningToPanelOffsetX_15, liningToPanelOffsetY_16);
			return (fullyParsed, entity);
		}
		#endregion // Static Methods

		#region Overrides
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCWINDOWLININGPROPERTIES("
			+ GlobalId.ToIfcString()+","
			+ OwnerHistory.ToIfcString()+","
			+ Name.SelectToIfcString(Database)+","
			+ Description.SelectToIfcString(Database)+","
			+ LiningDepth.ToIfcString()+","
			+ LiningThickness.ToIfcString()+","
			+ TransomThickness.ToIfcString()+","
			+ MullionThickness.ToIfcString()+","
			+ FirstTransomOffset.ToIfcString()+","
			+ SecondTransomOffset.ToIfcString()+","
			+ FirstMullionOffset.ToIfcString()+","
			+ SecondMullionOffset.ToIfcString()+","
			+ ShapeAspectStyle.ToIfcString()+","
			+ LiningOffset.ToIfcString()+","
			+ LiningToPanelOffsetX.ToIfcString()+","
			+ LiningToPanelOffsetY.ToIfcString()
			+ ");";
		}

		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId id in base.ReferencedIfcIds())
				yield return id;
			if (ShapeAspectStyle.Data == DataEntry.Value)
			{
				IfcId val=ShapeAspectStyle.Value;
				if (false == val.IsNull) yield return ShapeAspectStyle.Value;
			}
			yield break;
		}

		public override void AddCopyTo (System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription = Description.IfcIdCopy(map);
			Entry<IfcId> newShapeAspectStyle = ShapeAspectStyle.IfcIdCopy(map);
			new IfcWindowLiningProperties(other, newId, GlobalId, newOwnerHistory, newName, newDescription, LiningDepth, LiningThickness, TransomThickness, MullionThickness, FirstTransomOffset, SecondTransomOffset, FirstMullionOffset, SecondMullionOffset, newShapeAspectStyle, LiningOffset, LiningToPanelOffsetX, LiningToPanelOffsetY);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			else
			if (item is IfcWindowLiningProperties entity && GlobalId == entity.GlobalId && OwnerHistory == entity.OwnerHistory)
			return SameContent(entity);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			else
			if (item is IfcWindowLiningProperties entity
					&& Name == entity.Name && Description == entity.Description && LiningDepth == entity.LiningDepth && LiningThickness == entity.LiningThickness && TransomThickness == entity.TransomThickness && MullionThickness == entity.MullionThickness && FirstTransomOffset == entity.FirstTransomOffset && SecondTransomOffset == entity.SecondTransomOffset && FirstMullionOffset == entity.FirstMullionOffset && SecondMullionOffset == entity.SecondMullionOffset && ShapeAspectStyle == entity.ShapeAspectStyle && LiningOffset == entity.LiningOffset && LiningToPanelOffsetX == entity.LiningToPanelOffsetX && LiningToPanelOffsetY == entity.LiningToPanelOffsetY)
				return true;
			return false;
		}
		#endregion // Overrides

		#region ContentHash
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13, Entry<double> liningOffset_14, Entry<double> liningToPanelOffsetX_15, Entry<double> liningToPanelOffsetY_16)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, liningDepth_5);
			ImportIO.Add(crc, liningThickness_6);
			ImportIO.Add(crc, transomThickness_7);
			ImportIO.Add(crc, mullionThickness_8);
			ImportIO.Add(crc, firstTransomOffset_9);
			ImportIO.Add(crc, secondTransomOffset_10);
			ImportIO.Add(crc, firstMullionOffset_11);
			ImportIO.Add(crc, secondMullionOffset_12);
			ImportIO.Add(crc, shapeAspectStyle_13);
			ImportIO.Add(crc, liningOffset_14);
			ImportIO.Add(crc, liningToPanelOffsetX_15);
			ImportIO.Add(crc, liningToPanelOffsetY_16);
			return crc.Inverse;
		}
		#endregion // ContentHash

		#region Deep comparison
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns); 
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns); 
			ImportIO.Add(crc, LiningDepth); 
			ImportIO.Add(crc, LiningThickness); 
			ImportIO.Add(crc, TransomThickness); 
			ImportIO.Add(crc, MullionThickness); 
			ImportIO.Add(crc, FirstTransomOffset); 
			ImportIO.Add(crc, SecondTransomOffset); 
			ImportIO.Add(crc, FirstMullionOffset); 
			ImportIO.Add(crc, SecondMullionOffset); 
			ImportDeepComparison.AddDeepHash(crc, Database, ShapeAspectStyle, addOns); 
			ImportIO.Add(crc, LiningOffset); 
			ImportIO.Add(crc, LiningToPanelOffsetX); 
			ImportIO.Add(crc, LiningToPanelOffsetY); 
			System.Collections.Generic.List<IfcId> add_ons;
			add_ons = null != addOns && addOns.TryGetValue(IfcId, out var a)  ? a : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add_ons, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcWindowLiningProperties entity)) return false;
			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity.Database, entity.Name, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity.Database, entity.Description, itemAddOns) == false) return false;
			if (LiningDepth != entity.LiningDepth) return false;
			if (LiningThickness != entity.LiningThickness) return false;
			if (TransomThickness != entity.TransomThickness) return false;
			if (MullionThickness != entity.MullionThickness) return false;
			if (FirstTransomOffset != entity.FirstTransomOffset) return false;
			if (SecondTransomOffset != entity.SecondTransomOffset) return false;
			if (FirstMullionOffset != entity.FirstMullionOffset) return false;
			if (SecondMullionOffset != entity.SecondMullionOffset) return false;
			if (ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, entity.Database, entity.ShapeAspectStyle, itemAddOns) == false) return false;
			if (LiningOffset != entity.LiningOffset) return false;
			if (LiningToPanelOffsetX != entity.LiningToPanelOffsetX) return false;
			if (LiningToPanelOffsetY != entity.LiningToPanelOffsetY) return false;
			System.Collections.Generic.List<IfcId> add_ons, item_add_ons;
			add_ons = null != thisAddOns && thisAddOns.TryGetValue(IfcId, out var a)  ? a : null;
			item_add_ons = null != itemAddOns && itemAddOns.TryGetValue(entity.IfcId, out var ia) ? ia : null;
			if (SharedDeepComparison.DeepEqualsExpressSet(Database, add_ons, thisAddOns, entity.Database, item_add_ons, itemAddOns, true)==false) return false;
			return true;
		}
		#endregion // Deep comparison
	}
}
