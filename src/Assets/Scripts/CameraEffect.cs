/*
 * Sets up a second rendering path for the high quality setting: it makes a power-of-two render
 * texture and feeds it to a material, and On and Close move the main camera's output into it or
 * back to the screen while turning the cam object on or off. On low quality the component and cam
 * are destroyed in Awake. An "add_ship" event from KBEngine always calls Close.
 */
using UnityEngine;

using Saber.Constant;

public class CameraEffect : MonoBehaviour {
    public Material mat;
    //全局摄像机.

    Camera main;

    public GameObject cam;

    RenderTexture texture;

    /// <summary>
    /// Rounds t to the nearest power of two. It finds the smallest power p2 ≥ t and returns half of
    /// it when that is closer; ties go to p2. Example: 1920 gives 2048, and 1280 gives 1024. For t
    /// of 0 or less it returns 0.
    /// </summary>
    public int Linear( int t ) {

        int p2 = 1;

        while ( p2 < t  ) {
            p2 *= 2;
        }


        int p3 = p2 / 2;

        //离得近的取值
        if ( Mathf.Abs( p3 - t ) < Mathf.Abs( p2 - t ) ) {
            return p3;
        }

        return p2;


    }

    // Use this for initialization
    void Awake() {

        if ( !MyEnvironment.GetInstance().getHigh() ) {
            Destroy( this );

            Destroy( cam.gameObject );
            return;


        }

        // Registered here and removed in OnDestroy.
        KBEngine.Event.registerOut( "add_ship", this, "add_ship" );


        int a = Linear( Screen.width );
        int b = Linear( Screen.height );

        texture = new RenderTexture( a, b, 16 );

        texture.name = "heibai";
        texture.isPowerOfTwo = true;
        texture.hideFlags = HideFlags.DontSave;

        main = GetComponent<Camera>();


        mat.SetTexture( "_MainTex", texture );


        // Starts with the effect off until On is called.
        cam.SetActiveRecursively( false );
    }

    public void On() {
        main.targetTexture = texture;
        cam.SetActiveRecursively( true );

    }

    public void add_ship( string chuan ) {

        Close();
    }

    public void Close() {
        main.targetTexture = null;
        cam.SetActiveRecursively( false );


    }


    /// <summary>
    /// Releases the texture's GPU memory before destroying the asset.
    /// </summary>
    void OnDestroy() {
        if ( texture != null ) {
            texture.Release();
            Destroy( texture );
        }

        KBEngine.Event.deregisterOut( this );
    }






}
