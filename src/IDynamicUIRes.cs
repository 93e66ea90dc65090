using UnityEngine;

/// <summary>
/// A screen whose sprites use an atlas loaded from an asset bundle at run time.
/// </summary>
public interface IDynamicUIRes {
	AssetBundle AssetBundle { get; set; }
	UISprite[] Sprites { get; }
}
