/*
 * Toggles a sound button's icon between the on and off sprites on each click; it starts in the on
 * state and changes only sprites.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    private const string onSpr = "sound on";
    private const string offSpr = "sound off";

    [SerializeField] private UISprite soundSpr;

    private UIButton button;

    private bool on = true;
    void Awake()
    {
        button = GetComponent<UIButton>();
    }

    public void OnClickButton()
    {
        if (on)
        {
            on = false;
            soundSpr.spriteName = offSpr;
            // All four UIButton state sprites are set so that hovering or pressing does not bring
            // back the old icon.
            button.hoverSprite = offSpr;
            button.normalSprite = offSpr;
            button.pressedSprite = offSpr;
            button.disabledSprite = offSpr;
        }
        else
        {
            on = true;
            soundSpr.spriteName = onSpr;
            button.hoverSprite = onSpr;
            button.normalSprite = onSpr;
            button.pressedSprite = onSpr;
            button.disabledSprite = onSpr;
        }
    }
}
