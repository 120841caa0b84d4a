/*
 * Builds a plant from a tree template with random height, leaf size and seeds, and morphs leaf
 * weight, leaf size and gravity between a "dead" and an "alive" shape as the score parameter
 * changes. The geometry is generated only once; later InitRoutine calls snap the existing mesh to
 * the new parameter.
 */
using System;
using System.Collections;
using UnityEngine;
using Mtree;
using Random = UnityEngine.Random;

namespace Listen.Environment
{
	public class PlantEnv : EnvironmentObjectMTree
	{
		[SerializeField]
		private float heightVariability = 0.3f;
		[SerializeField]
		private float maxleafSize = 4;
		[SerializeField]
		private float leafSizeVariability = 0.3f;
		[SerializeField]
		private float minLeafSize;
		[SerializeField]
		private float minLeafWeight = -1f;
		[SerializeField]
		private float maxLeafWeight = 1f;
		[SerializeField]
		private float minGravityStrength = 0.1f;
		[SerializeField]
		private float maxGravityStrength = 3f;
		private float startingLeafSize;
		private float startingHeight;

		/// <summary>
		/// At 0 this uses maxLeafWeight, minLeafSize and maxGravityStrength (1, 0 and 3 with the
		/// defaults). At 1 it uses minLeafWeight, maxleafSize and minGravityStrength (-1, the
		/// randomized size and 0.1). The trunk function argument is not read.
		/// </summary>
		protected override Mesh CreateMesh(float changeParam, MtreeComponent tree, LeafFunction leafFunc = null, BranchFunction branchFunc = null, TrunkFunction trunkFunc = null, GrowFunction growFunc = null)
		{
			if (leafFunc != null)
			{
				leafFunc.minWeight = Mathf.Lerp(maxLeafWeight, minLeafWeight, changeParam);
				leafFunc.maxWeight = Mathf.Lerp(maxLeafWeight, minLeafWeight, changeParam);
				leafFunc.size = Mathf.Lerp(minLeafSize, maxleafSize, changeParam);
			}

			if (branchFunc != null)
			{
				branchFunc.gravityStrength = Mathf.Lerp(maxGravityStrength, minGravityStrength, changeParam);
			}

			if (growFunc != null)
			{
				growFunc.gravityStrength = Mathf.Lerp(maxGravityStrength, minGravityStrength, changeParam);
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
			TrunkFunction trunk = null;
			GrowFunction grow = null;
			
			Random.InitState((int)DateTime.Now.Ticks);
			
			var firstLeaf = true;
			var firstBranch = true;
			var firstTrunk = true;
			var firstGrow = true;

			foreach (var component in tree.treeFunctionsAssets)
			{
				// Every function gets a fresh seed except the first leaf function when its number
				// is 1. Any later leaf functions are reseeded.
				var setSeed = true;
				switch(component)
				{
					case LeafFunction:
					{
						if(firstLeaf)
						{
							leaves = component as LeafFunction;
							startingLeafSize = leaves.size;
							if (leaves.number == 1)
							{
								setSeed = false;
							}
							firstLeaf = false;
						}
						break;
					}
					case BranchFunction:
					{
						if(firstBranch)
						{
							branch = component as BranchFunction;
							firstBranch = false;
						}
						break;
					}
					case TrunkFunction:
					{
						if(firstTrunk)
						{
							trunk = (TrunkFunction)component;
							startingHeight = trunk.length;
							firstTrunk = false;
						}
						break;
					}
					case GrowFunction:
					{
						if(firstGrow)
						{
							grow = (GrowFunction)component;
							firstGrow = false;
						}
						break;
					}
				}
				if(setSeed)
				{
					component.seed = Random.Range(-5000, 5000);
				}
			}
			
			// Meshes are built only when the template has a trunk function. The leaf, branch and
			// grow functions may be null, and CreateMesh then leaves them untouched.
			if (trunk != null)
			{
				trunk.length = Random.Range(startingHeight - (startingHeight * heightVariability), startingHeight);
				// This overwrites the serialized maximum with a value up to leafSizeVariability
				// below the template's leaf size. For a size of 5 and a variability of 0.3, the
				// result is 3.5 to 5, so the fully changed leaf size differs per instance.
				maxleafSize = Random.Range(startingLeafSize - (startingLeafSize * leafSizeVariability), startingLeafSize);
				currentMesh = CreateMesh(changeParam, tree, leafFunc:leaves, branchFunc:branch, trunkFunc:trunk, growFunc:grow);
				var deadMesh = CreateMesh(0f, leafFunc:leaves, branchFunc:branch, trunkFunc:trunk, growFunc:grow, tree: tree);
				var aliveMesh = CreateMesh(1f, leafFunc:leaves, branchFunc:branch, trunkFunc:trunk, growFunc:grow, tree: tree);
				InitMeshData(deadMesh, aliveMesh, tree);
			}

			// The renderer is shown and the object marked initialized one frame later, and until
			// then the base class ignores Change calls.
			yield return null;
			if (thisRenderer != null)
			{
				thisRenderer.enabled = true;
			}
			
			isInitialized = true;
		}
	}
}
