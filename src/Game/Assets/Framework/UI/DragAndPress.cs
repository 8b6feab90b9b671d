using UnityEngine;

// 标记: 界面根物体给它挂上 onPress / onDrag
public class DragAndPress : MonoBehaviour {
    public bool press;
    public bool drag;
}
