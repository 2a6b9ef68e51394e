// Stand-in for NGUI's widgets and panels (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot, UIDrawCall): they hold what they show; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    // The draw call the widget's panel would give it: queues follow panel depth.
    public UIDrawCall drawCall
    {
        get
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            return new UIDrawCall { renderQueue = 3000 + (panel != null ? panel.depth : 0) };
        }
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    // Clip rectangle: centre x, y and size z, w.
    public Vector4 baseClipRegion;

    public Vector4 finalClipRegion
    {
        get { return baseClipRegion; }
    }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UIDrawCall
{
    public int renderQueue = 3000;
    public int sortingOrder;
}
