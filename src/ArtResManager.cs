/*
 * Loads and unloads atlas asset bundles and sets hero images from Resources.
 */
using UnityEngine;

public class ArtResManager {
	public const string LessUsed_Res_Path = "Atlas/LessUsed";

	public delegate void LoadBundleFinishedHandler( string error, string text, AssetBundle bundle );

	public static void LoadAtlasRes( string path, LoadBundleFinishedHandler handler ) {
		AssetBundle bundle = AssetBundle.CreateFromFile( path );
		// The handler runs before LoadAtlasRes returns. It gets an error text only when no bundle
		// was created, and its text argument is always empty.
		handler( bundle == null ? "No asset bundle at " + path : null, string.Empty, bundle );
	}

	public static void UnloadAtlasRes( string path, AssetBundle bundle, bool unloadAllLoadedObjects ) {
		bundle.Unload( unloadAllLoadedObjects );
	}

	public static void LoadHeroImage( string spriteName, UITexture texture, bool makePixelPerfect, float scale ) {
		// An image missing under HeroImage leaves mainTexture null because of the "as" cast.
		texture.mainTexture = Resources.Load( "HeroImage/" + spriteName ) as Texture;
	}
}
