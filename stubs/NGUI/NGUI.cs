// Stand-in for NGUI, the UI package (outside code that can't be had here): a sprite with its name and fill,
// and a button's four sprites. NGUI's click reaches a script as the OnClick message, which the start sends.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
}
