/*
 * Holds a tree of objects linked both ways, with a guid index to reach any node. Insert needs the
 * parent's guid already in the index and a node guid not yet in it, otherwise the dictionary
 * throws. A null root gives an empty tree marked invalid.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using System;
using System.Collections.Generic;

namespace NotIfc
{
	public static partial class MicroIfcTools
	{
		public sealed class SpatialStructureNode
		{
			public readonly QGuid Guid;
			public readonly ObjectId ObjectId;

			public SpatialStructureNode Parent;
			/// <summary>
			/// Stays null until the first child is inserted.
			/// </summary>
			public List<(GuidRelationEnum Relation, SpatialStructureNode Node)> Children;

			public SpatialStructureNode(QGuid guid, ObjectId objectId)
			{
				Guid = guid;
				ObjectId = objectId;
				Parent = null;
				Children = null;
			}
		}

		public sealed class SpatialStructureTree
		{
			public readonly SpatialStructureNode Root;

			public readonly Dictionary<QGuid, SpatialStructureNode> GuidToNode;

			public bool Valid = false;

			public SpatialStructureTree(SpatialStructureNode root)
			{
				Root = root;
				GuidToNode = new Dictionary<QGuid, SpatialStructureNode>();
				if (root != null)
				{
					GuidToNode.Add(root.Guid, root);
					Valid = true;
				}
				else Valid = false;
			}

			public void Insert(QGuid parent, GuidRelationEnum relation, SpatialStructureNode node)
			{
				var p = GuidToNode[parent];
				if (p.Children == null) p.Children = new List<(GuidRelationEnum, SpatialStructureNode)>();
				p.Children.Add((relation, node));
				node.Parent = p;
				GuidToNode.Add(node.Guid, node);
			}
		}
	}
}
