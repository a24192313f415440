/*
 * Records edits for each object id to two kinds of geometry metadata, axis data and layer usage
 * data, as a pending delta against an original table. Each kind has its own AddRemoveChange of
 * ids, and a shared ModificationData table holds the new data. The Create methods build metadata
 * inside ModificationData. The Assign methods store metadata for an id, copying it in first when
 * another table owns it, and the Detach methods clear it; both check the pending and original
 * tables to decide whether the id is logged as added, changed or removed. These methods throw when
 * ModificationData is null. The static merge methods combine each kind's id set and rebuild one
 * table from the inputs, and Read restores a delta from a binary stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Library;

namespace Obtevia
{
	public class GeometryMetaDataModifications : CompositeDataModificationsWithData<MutableGeometryMetaDataTable>
	{
		/// <summary>
		/// Ids whose axis data differs from the original; CreateFromSource and the merges copy data
		/// only for its AddedOrChanged ids.
		/// </summary>
		public readonly AddRemoveChange<QGuid> AxisModifications;
		/// <summary>
		/// The same for layer usage data, tracked separately so an id can change one kind and not
		/// the other.
		/// </summary>
		public readonly AddRemoveChange<QGuid> LayerUsageModifications;

		/// <summary>
		/// Binary tags for the two id sets: Axis is 0 and LayerUsage is 1.
		/// </summary>
		public enum SubModifications
		{
			Axis,
			LayerUsage
		}

		public static GeometryMetaDataModifications StartNew()
		{
			return new GeometryMetaDataModifications(new MutableGeometryMetaDataTable());
		}

		/// <summary>
		/// Metadata created here already belongs to ModificationData, so the Assign methods store
		/// it without copying.
		/// </summary>
		public GeometryMetaDataTable.AxisMetaData CreateAxisData(List<IwCurve> axisCurves)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}
			return ModificationData.CreateAxisData(axisCurves);
		}

		public GeometryMetaDataTable.AxisMetaData CreateAxisData(GeometryMetaDataTable.AxisMetaDataContent content)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}
			return ModificationData.CreateAxisData(content);
		}

		public GeometryMetaDataTable.LayerUsageMetaData CreateLayerUsageData(double? offsetFromAxis, IwVector3d? refNormalDirection,
			double? totalThickness, bool forceFlip)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}
			return ModificationData.CreateLayerUsageData(offsetFromAxis, refNormalDirection, totalThickness, forceFlip);
		}

		public GeometryMetaDataTable.LayerUsageMetaData CreateLayerUsageData(GeometryMetaDataTable.LayerUsageMetaDataContent content)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}
			return ModificationData.CreateLayerUsageData(content);
		}

		public void AssignAxisData(GeometryMetaDataTable.AxisMetaData axisData, QGuid guid, GeometryMetaDataTable originalTable)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}

			// An id counts as filled if either the pending or the original table has axis data, so
			// a second assignment to the same id is logged as Change.
			var wasFilled = ModificationData.GetAxisData(guid) != null || originalTable.GetAxisData(guid) != null;
			// Reference comparison: data owned by another table, e.g. the original, is copied into
			// ModificationData so the delta holds its own instance.
			if (axisData.Table == ModificationData)
			{
				ModificationData.AssignAxisData(axisData, guid);
			}
			else
			{
				ModificationData.AssignAxisData(axisData.AddCopyTo(ModificationData), guid);
			}

			if (wasFilled)
			{
				AxisModifications.Apply(ModificationType.Change, guid);
			}
			else
			{
				AxisModifications.Apply(ModificationType.Add, guid);
			}
		}

		public void DetachAxisData(QGuid guid, GeometryMetaDataTable originalTable)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}

			// An id with no axis data in either table is left alone and not logged as removed.
			if (ModificationData.GetAxisData(guid)==null && originalTable.GetAxisData(guid)==null)
			{
				return;
			}
			ModificationData.DetachAxisData(guid);
			AxisModifications.Apply(ModificationType.Remove, guid);
		}

		public void AssignLayerUsageData(GeometryMetaDataTable.LayerUsageMetaData layerUsageData, QGuid guid, GeometryMetaDataTable originalTable)
		{
			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}

			// Same rule as for axis data: Change if either table already has layer usage data for
			// guid, Add otherwise.
			var wasFilled = ModificationData.GetLayerUsageData(guid) != null || originalTable.GetLayerUsageData(guid) != null;
   			if (layerUsageData.Table == ModificationData)
   			{
   				ModificationData.AssignLayerUsageData(layerUsageData, guid);
   			}
   			else
   			{
   				ModificationData.AssignLayerUsageData(layerUsageData.AddCopyTo(ModificationData), guid);
   			}

   			if (wasFilled)
 			{
 				LayerUsageModifications.Apply(ModificationType.Change, guid);
 			}
 			else
 			{
 				LayerUsageModifications.Apply(ModificationType.Add, guid);
 			}
 		}

 		public void DetachLayerUsageData(QGuid guid, GeometryMetaDataTable originalTable)
 		{
 			if (ModificationData == null)
			{
				throw new InvalidOperationException("ModificationData is null");
			}

			// Skips ids with no layer usage data in either table.
			if (ModificationData.GetLayerUsageData(guid)==null && originalTable.GetLayerUsageData(guid)==null)
			{
				return;
			}
			ModificationData.DetachLayerUsageData(guid);
			LayerUsageModifications.Apply(ModificationType.Remove, guid);
		}

		/// <summary>
		/// Runs both detaches; each logs Remove only for a kind the id actually had, and each
		/// throws if ModificationData is null.
		/// </summary>
		public void DetachAllMetadata(QGuid guid, GeometryMetaDataTable originalTable)
		{
			DetachAxisData(guid, originalTable);
			DetachLayerUsageData(guid, originalTable);
		}

		/// <summary>
		/// A delta with no table and empty id sets; any mutator called on it throws.
		/// </summary>
		public static GeometryMetaDataModifications Empty()
		{
			return new GeometryMetaDataModifications(null, AddRemoveChange<QGuid>.Empty(), AddRemoveChange<QGuid>.Empty());
		}

		public static GeometryMetaDataModifications CreateFromSource(GeometryMetaDataTable source,
			AddRemoveChange<QGuid> addRemoveChangeAxis, AddRemoveChange<QGuid> addRemoveChangeLayer)
		{
			var mutGmdt = new MutableGeometryMetaDataTable();
			// Each kind is imported only for the ids its own set marks as added or changed.
			mutGmdt.ImportAxisDataFrom(source, addRemoveChangeAxis.AddedOrChanged, false);
			mutGmdt.ImportAssignLayerUsageFrom(source, addRemoveChangeLayer.AddedOrChanged, false);
			return new GeometryMetaDataModifications(mutGmdt, addRemoveChangeAxis, addRemoveChangeLayer);
		}

		public static GeometryMetaDataModifications OrderedMerge(
			GeometryMetaDataModifications toBeDoneFirst, GeometryMetaDataModifications toBeDoneSecond)
		{
			var axisModifications = AddRemoveChange<QGuid>.OrderedMerge(toBeDoneFirst.AxisModifications, toBeDoneSecond.AxisModifications);
			var layerUsageModifications = AddRemoveChange<QGuid>.OrderedMerge(toBeDoneFirst.LayerUsageModifications, toBeDoneSecond.LayerUsageModifications);
			return Filter(axisModifications, layerUsageModifications, toBeDoneFirst, toBeDoneSecond);
		}

		public static GeometryMetaDataModifications PrioritiseAlreadyDone(
			GeometryMetaDataModifications alreadyDone, GeometryMetaDataModifications toBeDone)
		{
			var axisModifications = AddRemoveChange<QGuid>.PrioritiseAlreadyDone(
				alreadyDone.AxisModifications, toBeDone.AxisModifications);
			var layerUsageModifications = AddRemoveChange<QGuid>.PrioritiseAlreadyDone(
				alreadyDone.LayerUsageModifications, toBeDone.LayerUsageModifications);
			// Only toBeDone's table supplies data; the merged id sets decide which ids keep it.
			return Filter(axisModifications, layerUsageModifications, toBeDone);
		}

		public static GeometryMetaDataModifications PrioritiseToBeDone(
			GeometryMetaDataModifications alreadyDone, GeometryMetaDataModifications toBeDone)
		{
			var axisModifications = AddRemoveChange<QGuid>.PrioritiseToBeDone(
				alreadyDone.AxisModifications, toBeDone.AxisModifications);
			var layerUsageModifications = AddRemoveChange<QGuid>.PrioritiseToBeDone(
				alreadyDone.LayerUsageModifications, toBeDone.LayerUsageModifications);
			return Filter(axisModifications, layerUsageModifications, toBeDone);
		}

		private static GeometryMetaDataModifications Filter(AddRemoveChange<QGuid> axisModifications,
			AddRemoveChange<QGuid> layerUsageModifications,
 			params GeometryMetaDataModifications[] toBeDone)
 		{
 			var geometryMetaData = new MutableGeometryMetaDataTable();
			// Inputs are imported in reverse argument order, skipping those whose Any is false;
			// each kind is limited to ids its merged set marks as added or changed.
			foreach (var e in toBeDone.Reverse())
			{
				if (!e.Any)
				{
					continue;
				}

				geometryMetaData.ImportAxisDataFrom(e.ModificationData, axisModifications.AddedOrChanged, false);
				geometryMetaData.ImportAssignLayerUsageFrom(e.ModificationData, layerUsageModifications.AddedOrChanged, false);
			}

			return new GeometryMetaDataModifications(geometryMetaData, axisModifications, layerUsageModifications);
 		}

		public static GeometryMetaDataModifications Read(BinaryReader reader)
		{
			var correctedAddRemoveChangeAxis = AddRemoveChange<QGuid>.Empty();
			var correctedAddRemoveChangeLayerUsage = AddRemoveChange<QGuid>.Empty();
			MutableGeometryMetaDataTable data = null;
			// Layout: an int count of tagged entries, each an int tag (0 axis, 1 layer usage)
			// followed by a QGuid modification set, then a bool telling whether a table follows; a
			// set with no entry stays empty.
			var n = reader.ReadInt32();
			for (var i = 0; i < n; i++)
			{
				var submod = reader.ReadInt32();
				switch (submod)
                {
                	case (int)SubModifications.Axis:
                			correctedAddRemoveChangeAxis = reader.ReadQGuidModifications();
                		break;
                	case (int)SubModifications.LayerUsage:
 	                		correctedAddRemoveChangeLayerUsage = reader.ReadQGuidModifications();
 	                	break;
 		        }
 	        }
 	        if (reader.ReadBoolean())
 			{
				data = MutableGeometryMetaDataTable.Read(reader);
 			}
 			return new GeometryMetaDataModifications(data, correctedAddRemoveChangeAxis, correctedAddRemoveChangeLayerUsage);
		}

		public GeometryMetaDataModifications(MutableGeometryMetaDataTable modificationData = null, AddRemoveChange<QGuid> axisModifications = null,
			AddRemoveChange<QGuid> layerUsageModifications = null) : base(modificationData)
		{
			// Null id sets become empty ones so the other members need no null checks.
			AxisModifications = axisModifications ?? new AddRemoveChange<QGuid>(null, null, null);
			LayerUsageModifications = layerUsageModifications ?? new AddRemoveChange<QGuid>(null, null, null);
		}

		public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
		{
			// Yields only non-empty sets, each with its tag, so an untouched kind is left out.
			if (AxisModifications.Any)
				yield return ((int)SubModifications.Axis, AxisModifications);
			if (LayerUsageModifications.Any)
				yield return ((int)SubModifications.LayerUsage, LayerUsageModifications);
		}

		public override bool Equals(object obj)
		{
			if(!(obj is GeometryMetaDataModifications item))
			{
				return false;
			}

			// Equality and the hash use the two id sets only; ModificationData is not compared.
			return AxisModifications.Equals(item.AxisModifications) &&
				LayerUsageModifications.Equals(item.LayerUsageModifications);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(AxisModifications, LayerUsageModifications);
		}
	}
}
