// Small working replacement of the NGUI widgets the game calls (the NGUI package is not served): sprites, labels
// whose height follows their lines of text, textures, a grid that lays its children out in cells, and AddChild.
using UnityEngine;

public class UIAtlas : MonoBehaviour {
}

public class UISprite : MonoBehaviour {
	public UIAtlas atlas;
	public Color32 color = new Color32( 255, 255, 255, 255 );
	public int height;
}

public class UILabel : MonoBehaviour {
	public const int LINE_HEIGHT = 40;
	public string text;

	public int height {
		get { return string.IsNullOrEmpty( text ) ? 0 : text.Split( '\n' ).Length * LINE_HEIGHT; }
	}
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;

	public void Reposition() {
		for( int i = 0; i < transform.childCount; i++ ) {
			transform.GetChild( i ).localPosition = new Vector3( i * cellWidth, 0f, 0f );
		}
	}
}

public static class NGUITools {
	public static GameObject AddChild( GameObject parent, GameObject prefab ) {
		GameObject child = (GameObject)Object.Instantiate( prefab );
		child.transform.parent = parent.transform;
		return child;
	}
}
