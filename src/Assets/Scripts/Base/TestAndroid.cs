using UnityEngine;

public class testAndroid : MonoBehaviour {

    private static Saber.Constant.MyEnvironment environment = Saber.Constant.MyEnvironment.GetInstance();

    private float t;
    private AndroidJavaObject m_activity;
    private GameController game;
    // Use this for initialization
    public static testAndroid _instance;
    void Start () {
        Debug.Log ("+++ run testAndroid.Start()");

        game = GameObject.Find ("GameController").GetComponent<GameController> ();

    }

    public static void Exit (){
        Debug.Log ("+++ exit game");
#if UNITY_ANDROID
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
        activity.Call ("Exit");
#endif
    }

    public static long getServerTime (){
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
        return activity.Call<long> ("getTime");
    }

    public static void hideFeatureview (){
        Adunion4Unity.Instance.CloseBanner();
    }

    public static void hideExitview (){
        Debug.Log ("+++ testAndroid.hideExitview()");
    }

    public static void showExitview (){
        Debug.Log ("+++ showExitview()");
    }

    public static void Rate (){
        Debug.Log ("+++ testAndroid.Rate()");
#if UNITY_ANDROID
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
        activity.Call ("rate");
#endif
    }

    public static void Notification (bool v){
        Debug.Log ("+++ testAndroid.Notification()");
    }


    public void quit (){
        Debug.Log ("+++ testAndroid.quit()");
#if UNITY_ANDROID
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
        activity.Call ("quit");
#endif
    }

    public static bool isReady (){
        return true;
    }

    public static bool isVideoReady (){
        return true;
    }

    public static bool isAdsShowing() {
        return false;
    }

    public static void showFeatureview (){
        Adunion4Unity.Instance.ShowBanner("8");
    }

    public static void showFeatureview2 (){
        Debug.Log ("+++ testAndroid.showFeatureview2()");
    }

    public static void purchase (int t){
        
        Debug.Log ("+++ load adplugin");

        Adunion4Unity.Instance.Pay(t);

        AdPayCallback.Instance.SetCallback(environment.PayCallBack);
        
        Debug.Log ("+++ testAndroid.purchase(int) : "+t);

    }
    public static void showAds() 
    {
        Debug.Log ("+++ testAndroid.showAds()");
    }

    public static void hideAds() 
    {
        Debug.Log ("+++ testAndroid.hideAds()");
    }

    public static void MoreGame() 
    {
        Debug.Log ("+++ testAndroid.MoreGame()");
        Adunion4Unity.Instance.MoreGame();
    }

    void Awake () {
        Debug.Log ("+++ get testAndroid instance");
        _instance = this;
    }
}
