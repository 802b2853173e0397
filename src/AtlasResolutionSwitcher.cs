using UnityEngine;

public class AtlasResolutionSwitcher : MonoBehaviour {
	public GameObject[] atlases;
	public GameObject[] fonts;
		
	public bool shouldUseHd() {
		// Returns false here, so only SD paths are loaded.
		return false;
	}
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
		
		bool useHd = shouldUseHd();
		string ext = useHd?"HD":"SD";
		
		//Atlases
		foreach(GameObject atlas in atlases) {
			UIAtlas atlasSpriteThing = atlas.GetComponent<UIAtlas>();
			// The suffix is added to the object's name, e.g. an atlas named Menu loads
			// NGUIAtluses/SDAtluses/MenuSD from a Resources folder.
			string path = "NGUIAtluses/" + ext + "Atluses/" + atlasSpriteThing.name + ext;
			GameObject atlasPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			if(atlasPrefab!=null) {
				atlasSpriteThing.replacement = atlasPrefab.GetComponent<UIAtlas>();
			}
			else {
				// A missing prefab leaves the current replacement as it was.
				Debug.Log("Failed to load atlas replacement at: " + path);
			}
		}
		
		//Fonts
		foreach(GameObject font in fonts) {
			UIFont fontSpriteThing = font.GetComponent<UIFont>();
			string path="Fonts/" + fontSpriteThing.name + ext;
			GameObject fontPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			if(fontPrefab!=null) {
				fontSpriteThing.replacement = fontPrefab.GetComponent<UIFont>();
			}
			else {
				Debug.Log("Failed to load font replacement at: " + path);
			}
		}
	}
}
