/*
 * A coroutine tears down the level and builds the end-of-level scene across several frames. It
 * moves the world resource package under migrationParent, destroys the listed objects and the
 * level object, and unloads packages. It then points each reference at the world package, spawns
 * the location markers and picks one random pose per adoras entry. Each pose is placed on the
 * marker child with its name. The rainbow aurora is shown if the bonus was achieved, render queues
 * are ordered back to front, and the auroras are moved under auroraParent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Game/Actions/Layout End of Level")]
public class LayoutEndOfLevelAction : CALTATRO.BaseAction
{
	public ResourcePackage[] packagesToUnload;
	public GameObject[] resourceReferencesToDestroy;
	public BaseResourceReference[] references;
	public Options[] adoras;
	
	public Transform migrationParent;
	public Transform auroraParent;
	public Transform auroras;
	public GameObject rainbowAurora;
	public string locationResourceKey = "end_of_level_display_locations";
	
	public override void PerformAction ()
	{
		StartCoroutine(LayoutLevel());
	}
	
	[System.Serializable]
	public class Options
	{
		public BaseResourceReference[] options;
	}
	
	IEnumerator LayoutLevel()
	{
		// Each yield null pauses for a frame, so Destroy, which Unity applies at the end of the
		// frame, has taken effect before the next step runs.
		yield return null;
		
		// migrate resource package
		GameObject resourcePackage = GameObject.FindGameObjectWithTag("world_resource_package");
		// The package is reparented before the destroys below, so destroying its former ancestors
		// does not take it with them.
		resourcePackage.transform.parent = migrationParent;
		ResourcePackage worldPackage = resourcePackage.GetComponent<ResourcePackage>();
		yield return null;
		
		// unload all resources
		foreach (GameObject resourceParent in resourceReferencesToDestroy)
		{
			Destroy(resourceParent);
		}
		
		GameObject level = GameObject.Find("level");
		Destroy(level);
		yield return null;
		
		foreach (ResourcePackage package in packagesToUnload)
		{
			package.UnloadAll();
		}
		
		// unload all other resources
		
		worldPackage.UnloadAll();
		yield return null;
		
		// load resources from resource references
		foreach (BaseResourceReference reference in references)
		{
			reference.package = worldPackage;
			reference.gameObject.SetActiveRecursively(true);
		}
		
		// The location prefab is looked up by locationResourceKey in the world package, after that
		// package was unloaded and its references re-pointed.
		GameObject locationPrefab = worldPackage.FindAsset(locationResourceKey);
		GameObject locations = Instantiate(locationPrefab, 
											migrationParent.position, migrationParent.rotation) as GameObject;
		locations.transform.parent = migrationParent;
		
		// randomly select resource references
		List<BaseResourceReference> usedPoses = new List<BaseResourceReference>();
		foreach (Options option in adoras)
		{
			// The integer Random.Range excludes its upper bound, so every index from 0 to Length -
			// 1 can be picked, one per entry.
			usedPoses.Add(option.options[Random.Range(0, option.options.Length)]);
		}
		yield return null;
		
		ResourceCache.Instance.FreeSpace();
		yield return null;
		
		// position resource references
		foreach (BaseResourceReference reference in usedPoses)
		{
			for (int i = 0; i < locations.transform.GetChildCount(); i++)
			{
				Transform root = locations.transform.GetChild(i);
				// Marker children are matched by GameObject name. If no name matches, the pose
				// keeps its position but is still activated.
				if (root.name == reference.name)
				{
					reference.transform.position = root.position;
					reference.transform.localScale = root.localScale;
					reference.transform.parent = root;
					break;
				}
			}
			
			reference.gameObject.SetActiveRecursively(true);
		}
		
		// show rainbow aurora
		rainbowAurora.SetActiveRecursively(AvailableBonuses.Instance.BonusAchieved);
		yield return null;
		
		// fix up materials to set render order
		usedPoses.Sort(delegate(BaseResourceReference x, BaseResourceReference y) 
		{
			// The comparison is reversed, so the sort runs by parent local z, largest first: z
			// values 0, 5, 2 become 5, 2, 0.
			return y.transform.parent.localPosition.z.CompareTo(x.transform.parent.localPosition.z);
		});
		yield return null;
		
		int offset = 0;
		foreach (BaseResourceReference reference in usedPoses)
		{
			Renderer renderer = reference.GetComponentInChildren<Renderer>();
			
			if (renderer != null)
			{
				// With that order, the farthest pose gets offset 0 and nearer ones get higher
				// queues, so they draw later. Only poses with a renderer advance the offset.
				renderer.material.renderQueue += offset;
				offset++;
			}
		}
		
		if (rainbowAurora.active)
		{
			// The rainbow gets the next offset after all the poses, so it draws last.
			rainbowAurora.GetComponentInChildren<Renderer>().material.renderQueue += offset;
		}
		
		// migrate the auroras to outside this component
		auroras.parent = auroraParent;
		// Zeroed local transform, so the auroras take on auroraParent's placement exactly.
		auroras.localPosition = Vector3.zero;
		auroras.localScale = Vector3.one;
		auroras.localRotation = Quaternion.identity;
		
		yield break;
	}
}
