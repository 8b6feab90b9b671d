using UnityEngine;

public class NotShow : MonoBehaviour {//标记: show() 打开此物体, 但不打开它的子物体
}
