/*
 * Enabling the panel always calls Adunion4Unity.ShowFullScreenAd and, once ui.start is set, shows
 * the feature view. Disabling or destroying the panel hides that view again.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour {
    public PlayingButton ui;
    void OnEnable()
    {
        Debug.Log("+++ load Setting panel");
        Adunion4Unity.Instance.ShowFullScreenAd("18");
        if (!ui.start)
        {
            return;
        }
        testAndroid.showFeatureview();
    }
    void OnDisable()
    {
        testAndroid.hideFeatureview();
    }
    void OnDestroy()
    {
        testAndroid.hideFeatureview();
    }
	// Update is called once per frame
    void Update()
    {
	}
}
