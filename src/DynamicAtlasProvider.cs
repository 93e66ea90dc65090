using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads an atlas bundle when a page first needs it, and unloads it when no page shown uses it any more.
/// </summary>
public class DynamicAtlasProvider {
	public static DynamicAtlasProvider Instance = new DynamicAtlasProvider();
	Dictionary<DynamicAtlasEnum, AssetBundle> bundles = new Dictionary<DynamicAtlasEnum, AssetBundle>();
	Dictionary<DynamicAtlasEnum, UIAtlas> atlases = new Dictionary<DynamicAtlasEnum, UIAtlas>();
	Dictionary<DynamicAtlasEnum, Dictionary<GameObject, UISprite[]>> pages = new Dictionary<DynamicAtlasEnum, Dictionary<GameObject, UISprite[]>>();

	public void ProvideAtlasForPage( DynamicAtlasEnum atlas, GameObject page, UISprite[] sprites, Action onLoaded ) {
		if( !atlases.ContainsKey( atlas ) ) {
			ArtResManager.LoadAtlasRes( "Atlas/" + atlas, ( error, text, bundle ) => {
				if( bundle == null ) {
					// The page still shows, its sprites without the atlas; the next page shown asks again.
					Debug.Log( error );
				}
				bundles[atlas] = bundle;
				atlases[atlas] = bundle == null ? null : ( bundle.Load( atlas.ToString(), typeof( GameObject ) ) as GameObject ).GetComponent<UIAtlas>();
				pages[atlas] = new Dictionary<GameObject, UISprite[]>();
			} );
		}
		foreach( UISprite sprite in sprites ) {
			sprite.atlas = atlases[atlas];
		}
		pages[atlas][page] = sprites;
		if( onLoaded != null ) {
			onLoaded();
		}
	}

	public void CancelProvideAtlasForPage( DynamicAtlasEnum atlas, GameObject page ) {
		UISprite[] sprites;
		if( !pages.ContainsKey( atlas ) || !pages[atlas].TryGetValue( page, out sprites ) ) {
			return;
		}
		foreach( UISprite sprite in sprites ) {
			sprite.atlas = null;
		}
		pages[atlas].Remove( page );
		if( pages[atlas].Count == 0 ) {
			if( bundles[atlas] != null ) {
				ArtResManager.UnloadAtlasRes( "Atlas/" + atlas, bundles[atlas], true );
			}
			bundles.Remove( atlas );
			atlases.Remove( atlas );
			pages.Remove( atlas );
		}
	}
}
