/*
 * Sets up scene lighting for map number num, only on the high quality setting. Awake loads that
 * map's lightmap and light probes from Resources, sets the minimap sprite, and applies fog and
 * ambient colour. Update applies the colours again on the first frame, then disables itself.
 */
using UnityEngine;


public class Changjing : MonoBehaviour {


    public float map_size;


    public int num;
    public float fog_start = 50;
    public float fog_end = 700;

    public Transform enemy_position;
    public Transform ship_position;
    public Transform paota_position;

    public Color fogColor;
    public Color ambientLight;

    // Use this for initialization
    void Awake() {

        // On low quality the component turns off at once, so Update never runs either.
        if(!Saber.Constant.MyEnvironment.GetInstance().getHigh()) {
            enabled = false;
            return;
        }

        LightmapData[] a = new LightmapData[2];
        a[0] = new LightmapData();

        // Example: num 3 loads "LightMapping/3/LightmapFar-0" and sets the minimap sprite
        // "ditu03". The 'as' casts give null when the asset is not of that type.
        Texture2D b = Resources.Load( "LightMapping/" + num + "/LightmapFar-0" ) as Texture2D;
        LightProbes c = Resources.Load( "LightMapping/" + num + "/LightProbes" ) as LightProbes;

        if ( num > 0 ) {
            GameController.instance.ui.ditu.spriteName = "ditu0" + num;
        }


        // One texture serves as both near and far lightmap. The second array slot stays empty.
        a[0].lightmapNear = b;
        a[0].lightmapFar = b;

        a[1] = new LightmapData();


        LightmapSettings.lightmaps = a;

        LightmapSettings.lightProbes = c;

        RenderSettings.fogColor = fogColor;
        RenderSettings.ambientLight = ambientLight;

        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = fog_start;
        RenderSettings.fogEndDistance = fog_end;
    }

    void Update() {
        if ( RenderSettings.fogColor != fogColor ) {
            RenderSettings.fogColor = fogColor;
        }
        if ( RenderSettings.ambientLight != ambientLight ) {
            RenderSettings.ambientLight = ambientLight;
        }
        // Runs once: the first frame applies the colours again, then Update stops.
        enabled = false;
    }
}
