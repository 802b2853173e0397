using UnityEngine;

public class LoadingScript : MonoBehaviour {
	
	private AsyncOperation	asyncOperation;
	private UISlider		loadingBar;
	// Use this for initialization
	void Start () {
		loadingBar = gameObject.GetComponent<UISlider> ();
		asyncOperation = Application.LoadLevelAsync( 1 );	
	}
	
	// Update is called once per frame
	void Update () {
		// The loading UI removes itself once the loaded scene's Director object exists.
		GameObject director = GameObject.Find( "Director" );
		if ( director != null ) {
		    Destroy( gameObject );
		}
		// progress is the async load's fraction, so the bar fills from 0 toward 1.
		loadingBar.sliderValue = asyncOperation.progress;
	}
}
