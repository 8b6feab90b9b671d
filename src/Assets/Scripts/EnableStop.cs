/*
 * Stops the child particle systems when this object is disabled and plays them again when it is
 * enabled.
 */
using UnityEngine;

public class EnableStop : MonoBehaviour {

    public ParticleSystem[] ps;

    // Use this for initialization
    void Awake() {

        // Caches only children that are active at Awake; systems added later or inactive then are
        // not controlled.
        ps = GetComponentsInChildren<ParticleSystem>( false );
    }

    void OnDisable() {

        // Null checks skip systems destroyed since Awake.
        foreach ( ParticleSystem a in ps ) {
            if ( a != null ) {
                a.Stop();
            }

        }


    }

    void OnEnable() {
        foreach ( ParticleSystem a in ps ) {
            if ( a != null ) {
                a.Play();
            }
        }


    }

    // Update is called once per frame
    void Update() {

    }


}
