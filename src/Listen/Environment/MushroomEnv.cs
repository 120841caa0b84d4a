/*
 * Builds a mushroom from a tree template, with its stem height and head size varied per instance,
 * and morphs the head's leaf weight between a "dead" and an "alive" value as the score parameter
 * changes. The geometry is generated only once; later InitRoutine calls just snap the existing
 * mesh to the new parameter.
 */
using System;
using System.Collections;
using UnityEngine;
using Mtree;
using Random = UnityEngine.Random;

namespace Listen.Environment
{
	public class MushroomEnv : EnvironmentObjectMTree
	{
		[SerializeField]
		private float heightVariability = 0.3f;
		[SerializeField]
		private float headSizeVariability = 0.2f;
		[SerializeField]
		private float maxLeafWeight = 0.3f;
		[SerializeField]
		private float minLeafWeight;
		private float startingHeight;
		private float startingHeadSize;
		
		/// <summary>
		/// Both weight bounds get the same value, running from maxLeafWeight at 0 to minLeafWeight
		/// at 1 (0.3 to 0 with the defaults). Only the leaf function is changed, so the three
		/// meshes differ in nothing else.
		/// </summary>
		protected override Mesh CreateMesh(float changeParam, MtreeComponent tree, LeafFunction leafFunc = null, BranchFunction branchFunc = null, TrunkFunction trunkFunc = null, GrowFunction growFunc = null)
		{
			if (leafFunc != null)
			{
				leafFunc.minWeight = Mathf.Lerp(maxLeafWeight, minLeafWeight, changeParam);
				leafFunc.maxWeight = Mathf.Lerp(maxLeafWeight, minLeafWeight, changeParam);
			}
			
			return tree.GenerateTree(true);
		}

		protected override IEnumerator InitRoutine(float changeParam)
		{
			if (isInitialized)
			{
				ChangeInstantly(changeParam);
				yield return null;
				yield break;
			}

			var tree = gameObject.AddComponent<MtreeComponent>();
			tree.template = treeTemplate;
			tree.FromTemplate();

			LeafFunction leaves = null;
			TrunkFunction trunk = null;

			// Seeding from the clock ticks gives different random values on each run.
			Random.InitState((int)DateTime.Now.Ticks);

			var firstLeaf = true;
			var firstTrunk = true;

			// Only the first leaf function and the first trunk function are used, and only that
			// trunk gets a new seed.
			foreach (var component in tree.treeFunctionsAssets)
			{
				if (component is LeafFunction && firstLeaf)
				{
					leaves = component as LeafFunction;
					startingHeadSize = leaves.size;
					firstLeaf = false;
				}
				else if (component is TrunkFunction && firstTrunk)
				{
					trunk = component as TrunkFunction;
					startingHeight = trunk.length;
					component.seed = Random.Range(-5000, 5000);
					firstTrunk = false;
				}
			}
			
			if (trunk != null)
			{
				// With a starting length of 10 and a variability of 0.3, the length falls between
				// 7 and 10, so stems are only ever shortened.
				trunk.length = Random.Range(startingHeight - (startingHeight * heightVariability), startingHeight);
			}

			if (leaves != null)
			{
				leaves.size = Random.Range(startingHeadSize - (startingHeadSize * headSizeVariability), startingHeadSize);
				// currentMesh is set first because InitMeshData reads it. No mesh is built when
				// the template has no leaf function.
				currentMesh = CreateMesh(changeParam, tree, leafFunc:leaves);
				var deadMesh = CreateMesh(0f, leafFunc:leaves, tree: tree);
				var aliveMesh = CreateMesh(1f, leafFunc:leaves,  tree: tree);
				InitMeshData(deadMesh, aliveMesh, tree);
			}

			yield return null;
			if (thisRenderer != null)
			{
				thisRenderer.enabled = true;
			}
			
			isInitialized = true;
		}
	}
}
