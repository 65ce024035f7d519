/*
 * Asks the scene's GalleryViewer to show the image keyed by this object's name, which
 * GalleryViewer sets on unlocked tiles.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Actions/Preview Gallery Image")]
public class PreviewGalleryImage : CALTATRO.BaseAction
{
	public override void PerformAction ()
	{
		GalleryViewer gallery = FindObjectOfType( typeof(GalleryViewer) ) as GalleryViewer;
		if( gallery != null )
		{
			gallery.View( name );
		}
	}
}
