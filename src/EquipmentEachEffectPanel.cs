/*
 * Popup that shows an effect icon and its description; clicking the background hides it.
 */
using UnityEngine;

public class EquipmentEachEffectPanel : MonoBehaviour
{
    public UISprite sprite;
    public UILabel label;
    public void OpenPanel(string spritename,string des)
    {
        gameObject.SetActive(true);
        sprite.spriteName = spritename;
        label.text = des;
        // Resizes the sprite to the native size of the sprite just assigned.
        sprite.MakePixelPerfect();
    }
    public void OnBGClick()
    {
        gameObject.SetActive(false);
    }
}
