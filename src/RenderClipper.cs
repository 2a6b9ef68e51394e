/*
 * Clips the renderers under this object to the area of an NGUI panel by writing that area, in
 * world coordinates, into each renderer's material. Refresh prepares the materials and remembers
 * them in mats. Clip then works out the panel rectangle through CalcClipArea and pushes it as
 * _Area, but only to the remembered materials. Update calls Clip every frame once Refresh has
 * filled renderers, so nothing is clipped until Refresh has run at least once. Clip returns early
 * while the rectangle equals LastclipArea.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenderClipper : MonoBehaviour
{

    public UIPanel targetPanel;
    UIRoot uiroot;

    Renderer[] renderers;

    /// <summary>
    /// The per-renderer material instances prepared by the last Refresh; Clip uses it as the list
    /// of materials allowed to receive _Area.
    /// </summary>
    List<Material> mats = new List<Material>();


    void Start()
    {
        if (uiroot == null)
            uiroot = transform.GetComponentInParent<UIRoot>();
    }
    [ContextMenu("Refresh")]
    public void Refresh()
    {
        if (uiroot == null)
            uiroot = transform.GetComponentInParent<UIRoot>();

        mats.Clear();
        renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // values set here do not change a shared material.
            Material mat = renderers[i].material;
            renderers[i].material = mat;
            renderers[i].material.SetInt("_NGUIPanel", 10);
            mats.Add(mat);
        }
        Clip();
    }

    Vector4 LastclipArea;
    /// <summary>
    /// 计算裁切的相对世界坐标的位置
    /// </summary>
    Vector4 CalcClipArea()
    {
        if (targetPanel == null)
        {
            Debug.LogError("没有panel");
            return Vector4.one;
        }
        // finalClipRegion is used as centre x, centre y, width, height; the next four lines turn
        // it into left, bottom, right, top.
        Vector4 pcr = targetPanel.finalClipRegion;
        Vector4 pointArea = new Vector4();

        pointArea.x = pcr.x - pcr.z / 2f;
        pointArea.y = pcr.y - pcr.w / 2f;
        pointArea.z = pcr.x + pcr.z / 2f;
        pointArea.w = pcr.y + pcr.w / 2f;

        Vector3 offsetPanel = targetPanel.transform.position - uiroot.transform.position;

        // Panel units become world units by multiplying with 2/manualHeight; e.g. region
        // (0,0,400,200), manualHeight 720 and zero offset give left = -200*2/720 ≈ -0.556 and top
        // = 100*2/720 ≈ 0.278.
        float scale = 2f / uiroot.manualHeight;
        Vector4 renderBound = new Vector4();
        renderBound.x = offsetPanel.x + pointArea.x * scale;
        renderBound.y = offsetPanel.y + pointArea.y * scale;
        renderBound.z = offsetPanel.x + pointArea.z * scale;
        renderBound.w = offsetPanel.y + pointArea.w * scale;

        return renderBound;
    }
    void Update()
    {
        if (renderers == null || renderers.Length == 0)
            return;
        Clip();
    }



    public void Clip()
    {
        Vector4 renderBound = CalcClipArea();
        // Skipping an unchanged rectangle keeps the per-frame Update call cheap. This also means a
        // Refresh whose rectangle has not moved sets no _Area on its new materials.
        if (renderBound.Equals(LastclipArea))
            return;
        LastclipArea = renderBound;

        // The child renderers are fetched again each time the rectangle changes, so removed or
        // added children are picked up here.
        renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material mat = renderers[i].material;

            // Only renderers whose material the last Refresh prepared are clipped; one added since
            // waits for the next Refresh.
            if (!mats.Contains(mat))
                continue;

            renderers[i].material.SetVector("_Area", renderBound);
        }



    }
}
