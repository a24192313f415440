/*
 * Abstract base for elements: it adds a Tag reference to the inherited product attributes and
 * exposes inverse relationship queries. Each query scans every entity of one relationship class in
 * Database. It keeps those whose named attribute has a value equal to this IfcId, or, for list
 * attributes, a non-null list that contains it. The queries are deferred, so each enumeration
 * rescans the database and reflects its state at that moment.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public abstract class IfcElement : IfcProduct, IIfcStructuralActivityAssignmentSelect, IIfcBase, IEquatable<IIfcBase>
	{
		/// <summary>
		/// A reference held as an Entry, so it may have no value or hold the null id.
		/// </summary>
		public readonly Entry<IfcId> Tag;

		protected IfcElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
		{
			Tag = tag_8;
		}

		/// <summary>
		/// Yields the base references first, then Tag only when it has a value and is not the null
		/// id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (Tag.Data == DataEntry.Value)
			{
				IfcId ifcId = Tag.Value;
				if (!ifcId.IsNull)
				{
					yield return Tag.Value;
				}
			}
		}

		public IEnumerable<IfcRelFillsElement> FillsVoids
		{
			get
			{
				// Each result is cast to the class it was fetched by. The query runs anew every
				// time it is enumerated, and nothing is cached.
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement) select (IfcRelFillsElement)x into x
				where x.RelatedBuildingElement.Data == DataEntry.Value && x.RelatedBuildingElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelConnectsElements> ConnectedTo
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsElements) select (IfcRelConnectsElements)x into x
				where x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelInterferesElements> IsInterferedByElements
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelInterferesElements) select (IfcRelInterferesElements)x into x
				where x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelInterferesElements> InterferesElements
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelInterferesElements) select (IfcRelInterferesElements)x into x
				where x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelProjectsElement> HasProjections
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelProjectsElement) select (IfcRelProjectsElement)x into x
				where x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencedInStructures
		{
			get
			{
				// List attributes are checked for a null list before Contains, so records with an
				// empty or unset list are skipped.
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure) select (IfcRelReferencedInSpatialStructure)x into x
				where x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId)
				select x;
			}
		}

		public IEnumerable<IfcRelVoidsElement> HasOpenings
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement) select (IfcRelVoidsElement)x into x
				where x.RelatingBuildingElement.Data == DataEntry.Value && x.RelatingBuildingElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelConnectsWithRealizingElements> IsConnectionRealization
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsWithRealizingElements) select (IfcRelConnectsWithRealizingElements)x into x
				where x.RealizingElements.Data == DataEntry.Value && x.RealizingElements.Value != null && x.RealizingElements.Value.Contains(IfcId)
				select x;
			}
		}

		public IEnumerable<IfcRelSpaceBoundary> ProvidesBoundaries
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary) select (IfcRelSpaceBoundary)x into x
				where x.RelatedBuildingElement.Data == DataEntry.Value && x.RelatedBuildingElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelConnectsElements> ConnectedFrom
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsElements) select (IfcRelConnectsElements)x into x
				where x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId
				select x;
			}
		}

		public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure) select (IfcRelContainedInSpatialStructure)x into x
				where x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId)
				select x;
			}
		}

		public IEnumerable<IfcRelCoversBldgElements> HasCoverings
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements) select (IfcRelCoversBldgElements)x into x
				where x.RelatingBuildingElement.Data == DataEntry.Value && x.RelatingBuildingElement.Value == IfcId
				select x;
			}
		}
	}
}
