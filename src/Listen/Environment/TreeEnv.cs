/*
 * Builds a tree from a template with a random trunk thickness and fresh seeds, and morphs leaf
 * size, leaf weight and branch gravity between a "dead" and an "alive" shape as the score
 * parameter changes. Later InitRoutine calls only snap the existing mesh.
 */
using System;
using System.Collections;
using UnityEngine;
using Mtree;
using Random = UnityEngine.Random;

namespace Listen.Environment
{
	public class TreeEnv : EnvironmentObjectMTree
	{
		[SerializeField]
		private float maxleafSize = 4;
		[SerializeField]
		private float minLeafSize;
		[SerializeField]
		private float minTrunkRadius = 0.5f;
		[SerializeField]
		private float maxTrunkRadius = 2;
		[SerializeField]
		private float minGravityStrength = 0.1f;
		[SerializeField]
		private float maxGravityStrength = 3f;

		/// <summary>
		/// At 0, leaves use minLeafSize with weight 1 and branches use maxGravityStrength. At 1,
		/// leaves use maxleafSize with weight -1 and branches use minGravityStrength. With
		/// changeParam 0.25 and the defaults, the size is 1, the weight 0.5 and the gravity 2.275.
		/// </summary>
		protected override Mesh CreateMesh(float changeParam, MtreeComponent tree, LeafFunction leafFunc = null, BranchFunction branchFunc = null, TrunkFunction trunkFunc = null, GrowFunction growFunc = null)
		{
			if (leafFunc != null)
			{
				leafFunc.size = Mathf.Lerp(minLeafSize, maxleafSize, changeParam);
				leafFunc.minWeight = Mathf.Lerp(1, -1, changeParam);
				leafFunc.maxWeight = Mathf.Lerp(1, -1, changeParam);
			}
			
			if (branchFunc != null)
			{
				branchFunc.gravityStrength = Mathf.Lerp(maxGravityStrength, minGravityStrength, changeParam);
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
			BranchFunction branch = null;
			Random.InitState((int)DateTime.Now.Ticks);

			foreach (var component in tree.treeFunctionsAssets)
			{
				// A later leaf or branch function replaces an earlier one, so the last of each is
				// the one morphed. Each trunk function gets its own radius multiplier between
				// minTrunkRadius and maxTrunkRadius.
				switch (component)
				{
					case LeafFunction:
						leaves = (LeafFunction)component;
						break;
					case BranchFunction:
						branch = (BranchFunction)component;
						break;
					case TrunkFunction:
					{
						var trunkFunc = (TrunkFunction)component;
						trunkFunc.radiusMultiplier = Random.Range(minTrunkRadius, maxTrunkRadius);
						break;
					}
				}
				// Every function is reseeded, whatever its type.
				component.seed = Random.Range(-5000, 5000);
			}

			// Meshes are always built here, and CreateMesh skips a leaf or branch function that is
			// missing.
			currentMesh = CreateMesh(changeParam, tree, leafFunc:leaves, branchFunc:branch);
			var deadMesh = CreateMesh(0f, leafFunc:leaves, branchFunc:branch, tree: tree);
			var aliveMesh = CreateMesh(1f, leafFunc:leaves, branchFunc:branch, tree: tree);
			InitMeshData(deadMesh, aliveMesh, tree);
			
			yield return null;
			if (thisRenderer != null)
			{
				thisRenderer.enabled = true;
			}
			
			isInitialized = true;
		}
	}
}
