/*
 * At startup, keeps this object alive across scene loads and points each listed NGUI atlas and
 * font at a replacement prefab loaded from Resources, choosing the SD or HD variant. shouldUseHd
 * returns false, so the SD paths are used. A missing prefab is logged and that item keeps no
 * replacement.
 */
using UnityEngine;

public class AtlasResolutionSwitcher : MonoBehaviour {
	public GameObject[] atlases;
	public GameObject[] fonts;
		
	public bool shouldUseHd() {
		return false;
	}
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
		
		string suffix = shouldUseHd()?"HD":"SD";
		
		//Atlases
		foreach(GameObject atlas in atlases) {
			UIAtlas uiAtlas = atlas.GetComponent<UIAtlas>();
			// For an atlas object named Game with suffix SD, this builds
			// NGUIAtluses/SDAtluses/GameSD.
			string path = "NGUIAtluses/" + suffix + "Atluses/" + uiAtlas.name + suffix;
			GameObject atlasPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			if(atlasPrefab!=null) {
				uiAtlas.replacement = atlasPrefab.GetComponent<UIAtlas>();
			}
			else {
				Debug.Log("Failed to load atlas replacement at: " + path);
			}
		}
		
		//Fonts
		foreach(GameObject font in fonts) {
			UIFont uiFont = font.GetComponent<UIFont>();
			string path="Fonts/" + uiFont.name + suffix;
			GameObject fontPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			if(fontPrefab!=null) {
				uiFont.replacement = fontPrefab.GetComponent<UIFont>();
			}
			else {
				Debug.Log("Failed to load font replacement at: " + path);
			}
		}
	}
}
