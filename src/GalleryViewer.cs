/*
 * Builds the gallery grid at Start, spawning unlocked tiles for entries affordable with the
 * rainbow total from the local leaderboard and locked tiles for the rest. Tiles sit in rows laid
 * out by Position with a random tilt. View shows one image in the overlay and is reached through
 * PreviewGalleryImage using a tile's name. GalleryRegistry must have awakened first.
 */
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("Aurora/Menu/Gallery/Viewer")]
public class GalleryViewer : MonoBehaviour
{
	public GameObject lockedPrefab;
	public GameObject unlockedPrefab;
	public ResourcePackage package;
	public GameObject overlayParent;
	public ResourceAutoReference imageReference;
	public float rotationVariation = 5.0f;
	public float heightVariation = 2.0f;
	public int imagesPerRow = 4;
	public Vector2 spacing = new Vector2( 5.0f, 5.0f );
	
	public void Start()
	{
		NMLocalLeaderboard rainbows = NMLeaderboardLookup.Instance[ "local" ] as NMLocalLeaderboard;
		List<CALTATRO.Score> scores = rainbows.InstantQuery( "total_rainbows", 1 );
		CALTATRO.Score total = new CALTATRO.Score();
		total.score = scores.Count > 0 ? scores[ 0 ].score : 0;
		
		int unlocked;
		// Unlocks are taken in array order and the first unaffordable one stops this loop, so any
		// entry after it is shown locked even if it costs less.
		for( unlocked = 0; unlocked < GalleryRegistry.Instance.unlocks.Length; unlocked++ )
		{
			GalleryRegistry.Unlock unlock = GalleryRegistry.Instance.unlocks[ unlocked ];
			
			if( total.score >= unlock.rainbows )
			{
				Vector3 position = Position( unlocked );
				GameObject unlockObject = Instantiate( unlockedPrefab, transform.position, transform.rotation ) as GameObject;
				unlockObject.transform.parent = transform;
				unlockObject.transform.localPosition = position;
				unlockObject.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, Random.Range( -rotationVariation, rotationVariation ) );
				ResourceAutoReference reference = unlockObject.GetComponent<ResourceAutoReference>();
				// The tile uses the image key with an _UNLOCKED suffix, and its name is set to the
				// bare key so PreviewGalleryImage can pass it to View.
				reference.key = unlock.image + "_UNLOCKED";
				reference.package = package;
				unlockObject.name = unlock.image;
			}
			else
			{
				break;
			}
		}
		
		// This loop continues from the index where the first one stopped, so each entry gets
		// exactly one tile.
		for( ; unlocked < GalleryRegistry.Instance.unlocks.Length; unlocked++ )
		{
			Vector3 position = Position( unlocked );
			GalleryRegistry.Unlock unlock = GalleryRegistry.Instance.unlocks[ unlocked ];
			
			GameObject lockedObject = Instantiate( lockedPrefab, transform.position, transform.rotation ) as GameObject;
			lockedObject.transform.parent = transform;
			lockedObject.transform.localPosition = position;
			lockedObject.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, Random.Range( -rotationVariation, rotationVariation ) );
			ResourceAutoReference reference = lockedObject.GetComponent<ResourceAutoReference>();
			reference.key = unlock.image + "_LOCKED";
			
			// Passing true includes inactive children, so hidden parts of the prefab also get the
			// package.
			ResourceAutoReference[] autoReferences = lockedObject.GetComponentsInChildren<ResourceAutoReference>( true );
			foreach( ResourceAutoReference autoReference in autoReferences )
			{
				autoReference.package = package;
			}
			
			MultiColouredNumbers[] numbers = lockedObject.GetComponentsInChildren<MultiColouredNumbers>( true );
			foreach( MultiColouredNumbers number in numbers )
			{
				number.package = package;
				// Locked tiles display the rainbow count the image needs.
				number.defaultValue = unlock.rainbows;
				number.Number = unlock.rainbows;
			}
		}
	}
	
	/// <summary>
	/// Spawns the named asset through imageReference and then activates the overlay tree.
	/// </summary>
	public void View( string image )
	{
		imageReference.key = image;
		imageReference.SpawnAsset();
		overlayParent.SetActiveRecursively( true );
	}
	
	/// <summary>
	/// Gives a tile's grid position centred on x = 0. With 4 per row and spacing 5, i = 5 falls in
	/// column 1, so x = 5 - 7.5 = -2.5 and row 1 gives y = -5. A sine wave across each row lifts
	/// the middle tiles; column 1 gets sin(2π/3) × 2 ≈ +1.73, while the first and last columns get
	/// about 0.
	/// </summary>
	Vector3 Position( int i )
	{
		Vector3 position = Vector3.zero;
		position.x = ( i % imagesPerRow ) * spacing.x - ( imagesPerRow - 1 ) * 0.5f * spacing.x;
		position.y = ( i / imagesPerRow ) * -spacing.y;
		
		// Variation.
		int imageIndex = ( i % imagesPerRow );
		float rowFraction = (float)imageIndex / (float)( imagesPerRow - 1 );
		float heightOffset = Mathf.Sin( rowFraction * Mathf.PI * 2.0f );
		position.y += heightOffset * heightVariation;
		
		return position;
	}
}
