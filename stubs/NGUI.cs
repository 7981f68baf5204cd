// Stand-in for NGUI, the engine's UI plug-in: widgets holding text, colour and alpha, and
// UICamera's current touch, with Press, Release and Drag for a host part to touch an object as
// NGUI does (OnPress, OnClick and OnDrag; a release goes to the object that was pressed).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
    public string text = "";
}

public class UISprite : UIWidget { }

public class UICamera : MonoBehaviour {
    public class MouseOrTouch {
        public Vector2 pos;
    }

    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    static readonly Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();

    static void Touch(int id, Vector2 pos) {
        currentTouchID = id;
        currentTouch.pos = pos;
    }

    public static void Press(GameObject go, int id, Vector2 pos) {
        Touch(id, pos);
        pressed[id] = go;
        go.SendMessage("OnPress", true);
    }

    public static void Drag(int id, Vector2 pos) {
        Vector2 delta = new Vector2(pos.x - currentTouch.pos.x, pos.y - currentTouch.pos.y);
        Touch(id, pos);
        if (pressed.TryGetValue(id, out GameObject go) && go) go.SendMessage("OnDrag", delta);
    }

    public static void Release(int id) {
        currentTouchID = id;
        if (pressed.TryGetValue(id, out GameObject go) && go) {
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        }
        pressed.Remove(id);
    }
}
