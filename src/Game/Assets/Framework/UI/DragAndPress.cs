using UnityEngine;

public class DragAndPress : MonoBehaviour {//标记: 界面根物体给它挂上 onPress / onDrag
    public bool press;
    public bool drag;
}
