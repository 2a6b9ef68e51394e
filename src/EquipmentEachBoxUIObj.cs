/*
 * Draws one cell of an equipment piece: a background tinted by box type, direction arrows and an
 * effect icon. Init picks the arrow set: end cells use endArrows, others normalArrows. It shows
 * and rotates one arrow for each entry in fingerVec2s and hides the rest, including the whole
 * other set. Clicking a cell whose effect type is above None opens the shared effect panel with
 * that effect's icon and description.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EquipmentEachBoxUIObj : MonoBehaviourPoolBasic
{
    public UISprite bgSprite;
    public UILabel deslabel;
    public UISprite sprite;
    [HideInInspector]
    public EquipmentEachBox info;
    public List<GameObject> endArrows = new List<GameObject>();
    public List<GameObject> normalArrows = new List<GameObject>();
    public void Init(EquipmentEachBox info)
    {
        this.info = info;

        // The background collider is switched on during every Init, so a pooled cell can be
        // clicked again.
        bgSprite.GetComponent<BoxCollider>().enabled = true;

        bgSprite.color = GlobleHelper.GetBgColor((int)info.boxType);
        // Only normalArrows get the box-type tint on their first child. endArrows keep their own
        // colour.
        for (int i = 0; i < normalArrows.Count; i++)
        {
            normalArrows[i].transform.GetChild(0).GetComponent<UISprite>().color = GlobleHelper.GetBgColor((int)info.boxType);
        }
        var usedArrows = info.isEnd ? endArrows : normalArrows;
        var unusedArrows = info.isEnd ? normalArrows : endArrows;
        for (int i = 0; i < usedArrows.Count; i++)
        {
            // Arrows past the number of directions are hidden. For example, 3 arrows and 1
            // direction show only the first.
            if (i < info.fingerVec2s.Count)
            {
                usedArrows[i].SetActive(true);
                //设置旋转,我用面板们的偏移来推算的
                //如果发现有问题一定是两个地方的数据没对象上
                if (info.fingerVec2s[i] == Vector2Int.up)
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else if (info.fingerVec2s[i] == new Vector2Int(-1, 1))
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 45));
                }
                else if (info.fingerVec2s[i] == Vector2Int.left)
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else if (info.fingerVec2s[i] == new Vector2Int(-1, -1))
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 135));
                }
                else if (info.fingerVec2s[i] == Vector2Int.down)
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
                else if (info.fingerVec2s[i] == new Vector2Int(1, -1))
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 225));
                }
                else if (info.fingerVec2s[i] == Vector2Int.right)
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
                }
                else if (info.fingerVec2s[i] == Vector2Int.one)
                {
                    usedArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 315));
                }
            }
            else
            {
                usedArrows[i].SetActive(false);
            }
        }
        for (int i = 0; i < unusedArrows.Count; i++)
        {
            unusedArrows[i].SetActive(false);
        }

        sprite.gameObject.SetActive(true);
        // Only Absorb maps to an icon here. Every other type gets an empty sprite name while the
        // sprite object stays active.
        sprite.spriteName = GetEffectSpriteName(info.effectType);
    }

    string GetEffectSpriteName(EquipmentEffectType type)
    {
        if (type == EquipmentEffectType.Absorb)
        {
            return "Spell-Icon";
        }
        else
        {
            return "";
        }
    }

    private void OnClick()
    {
        // Depends on None sorting below every real effect. Change, Split and Absorb each map to an
        // icon; any other type above None opens the panel with an empty sprite name.
        if (info.effectType > EquipmentEffectType.None)
        {
            string spriteName = "";
            switch (info.effectType)
            {
                case EquipmentEffectType.Change:
                    spriteName = "Reload-Icon";
                    break;
                case EquipmentEffectType.Split:
                    spriteName = "Resize-Plus-Icon";
                    break;
                case EquipmentEffectType.Absorb:
                    spriteName = "Spell-Icon";
                    break;
            }

            BoxMapManager.Instance.equipmentEachEffectPanel.OpenPanel(spriteName, EquipmentEachBox.GetEffectDes(info.effectType, info.boxType));
        }
    }


}
