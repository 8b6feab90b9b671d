/*
 * Moves one shell along a ballistic arc with gravity 4.5; go sets up the arc and Update advances
 * it from elapsed time t. Each position is computed in closed form from the launch point, so
 * CalcPosition gives the same path for any time. With game.ai off, collisions are predicted up to
 * 0.4 s ahead and reported through addBoom, and hiding the shell is delayed until it reaches the
 * hit. With game.ai on, a sphere cast over each frame's travel applies damage directly. Explosions
 * and splashes are passed to GameController, which in ai mode also receives the shell through
 * addPaodan.
 */
using UnityEngine;
using System.Collections;

public class paodan : MonoBehaviour {
    public float t;
    public Vector3 v1;
    float g = 4.5f;
    public float time;
    float shanghai;
    int pengzhuang;
    public Vector3 position;
    public Transform ship;
    public bool isbaozha;
    public bool isluoshui;
    public int team;
    bool up = true;
    Renderer[] rr;
    void Awake() {
        // Collision mask made of the shan layer plus the chuanti layer.
        pengzhuang = (1 << LayerMask.NameToLayer(Constant.shan)) | (1 << LayerMask.NameToLayer("chuanti"));
        rr = GetComponentsInChildren<Renderer>();
    }
    public void go(Vector3 position, Vector3 target, float time, float offset, float shanghai) {
        this.position = position;
        // The scatter keeps |xx| + |yy| <= offset, a diamond around the target; with offset 1 and
        // xx 0.6, yy falls within [-0.4, 0.4].
        float xx = Random.Range(-offset, offset);
        float yy = offset - Mathf.Abs(xx);
        yy = Random.Range(-yy, yy);
        target += new Vector3(xx, 0, yy);
        this.time = time;
        isbaozha = false;
        isluoshui = false;
        // Flooring makes the 1.5 critical multiplier applied in paota still yield whole damage, so
        // 17 * 1.5 = 25.5 becomes 25.
        this.shanghai = Mathf.Floor(shanghai);
        // Horizontal velocity covers the distance in exactly time seconds, and v1.y makes the arc
        // end at target.y. For example, height difference 0 and time 2 give v1.y = (0 + 4.5*4/2)/2
        // = 4.5, and at t=2 the height is 4.5*2 - 9 = 0.
        v1 = (target - position)/time;
        float p = target.y - position.y;
        v1.y = (p + g*time*time/2)/time;
        foreach (Renderer r in rr) {
            r.enabled = true;
        }
        t = 0;
    }
    /// <summary>
    /// Uses the same closed-form position as Update for any given flight time and changes no state.
    /// </summary>
    public Vector3 CalcPosition(float time) {
        Vector3 pp = position + time * v1;
        pp.y = v1.y * time - g * time * time / 2 + position.y;
        return pp;
    }
	void Update () {
        t += Time.deltaTime;
        // A negative t delays the shell until it counts up to zero; go resets t to 0.
        if (t < 0) {
            return;
        }
        Vector3 p = position + t*v1;
        p.y = v1.y * t - g * t * t / 2 + position.y;
        Ray r = new Ray(transform.position, p - transform.position);
        transform.LookAt(p);
        RaycastHit hit;
        // With game.ai off, hits are found by sampling the arc ahead: linecasts run between points
        // 0.05 s apart, up to 0.4 s past t, and stop at the first hit.
        if (!GameController.instance.ai) {
            if (!isbaozha) {
                Vector3 last = p;
                for (float j = 0.05f; j <= 0.4; j += 0.05f) {
                    float k = t + j;
                    Vector3 tt = position + k * v1;
                    tt.y = v1.y * k - g * k * k / 2 + position.y;
                    if (Physics.Linecast(last, tt, out hit, pengzhuang)) {
                        Transform tans = hit.collider.transform;
                        while (tans.parent != null) {
                            tans = tans.parent;
                        }
                        int id = -1;
                        // A hit counts as a ship only if its root has a GameEntity. Hits on the
                        // shooter's own team are skipped and the search continues from that
                        // sample, while non-entity hits such as terrain keep id -1.
                        if (tans.GetComponent<GameEntity>() != null) {
                            id = tans.GetComponent<GameEntity>().en.id;
                            int tea = tans.GetComponent<ShipController>().team;
                            if (tea == team) {
                                last = tt;
                                continue;
                            }
                        }
                        // Renderers are hidden after j seconds, when the shell visually reaches
                        // the hit. The boomCall records this shell's entity id, the impact time k
                        // on its own clock and the target id.
                        StartCoroutine(yanchibaozha(j));
                        isbaozha = true;
                        GameController.instance.addBoom(new boomCall(GetComponent<GameEntity>().en.id, k, id));
                        break;
                    }
                    last = tt;
                }
            }
            transform.position = p;
            // isbaozha and isluoshui allow at most one splash and none after an impact.
            if (transform.position.y <= 0 && !isbaozha && !isluoshui) {
                luoshui(transform.position);
            }
            return;
        }
        // Tutorial mode widens the cast sphere from radius 0.02 to 0.5.
        float wc = 0.02f;
        if (GameController.instance.freshman) {
            wc = 0.5f;
        }
        // Casts only along this frame's movement, from the current position to the new point p.
        if (Physics.SphereCast(r, wc, out hit, Vector3.Distance(transform.position, p), pengzhuang)) {
            Transform t = hit.collider.transform;
            while (t.parent != null) {
                t = t.parent;
            }
            // Hits on the firing ship and on allied ships are ignored. Enemy ships take damage and
            // explode the shell, and any other object just explodes it. A floating damage number
            // appears only when the player's ship fired, the hit dealt damage and low mode is off.
            if (t != ship)
            {
                if (t.GetComponent<ShipController>() != null)
                {
                    if (t.GetComponent<ShipController>().team != team)
                    {
                        float dealt = t.GetComponent<ShipController>().dam(shanghai);
                        if (!GameController.instance.low && dealt > 0 && ship == GameController.instance.ship.transform)
                        {
                            GameController.instance.ui.addHPAI(t.GetComponent<ShipController>(), Mathf.FloorToInt(shanghai));
                        }
                        bao(hit.point);
                    }
                }
                else
                {
                    bao(hit.point);
                }
            }
        }
        transform.position = p;
        // Splashes only while the object is still active.
        if (transform.position.y <= 0 && gameObject.active) {
            luoshui(transform.position);
            return;
        }
	}
    /// <summary>
    /// Hides the shell's renderers after the given delay without moving or disabling it.
    /// </summary>
    IEnumerator yanchibaozha(float time) {
        yield return new WaitForSeconds(time);
        foreach (Renderer r in rr) {
            r.enabled = false;
        }
    }
    void bao(Vector3 position) {
        if (GameController.instance.ai) {
            GameController.instance.addPaodan(gameObject);
        }
        GameController.instance.getbaozha(position);
    }
    void luoshui(Vector3 position) {
        if (GameController.instance.ai)
        {
            GameController.instance.addPaodan(gameObject);
        }
        isluoshui = true;
        position.y = 0;
        GameController.instance.getShuihua(position);
    }
}
