/*
 * Shows one numbered, element-coloured cell; value parses the label text, so it throws if SetValue
 * left text that is not a number.
 */
using UnityEngine;

public class BoxUIObj : MonoBehaviour
{
    public UITexture bg;
    public UILabel valueLabel;
    public UISprite iconSprite;

    public int value
    {
        get
        {
            return int.Parse(valueLabel.text);
        }
        set
        {
            valueLabel.text = value.ToString();
        }
    }
    public void SetValue(string str)
    {
        valueLabel.text = str;
    }
    public void SetType(int id)
    {
        bg.color = GlobleHelper.GetBgColor(id);
        if (iconSprite != null)
        {
            iconSprite.spriteName = "icon_ys" + id;
        }
    }
}
