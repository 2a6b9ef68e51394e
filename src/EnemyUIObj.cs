/*
 * Shows an enemy's name, level gradient, attack and hp bar. A null entity hides the attack label
 * and zeroes the hp display.
 */
using UnityEngine;
using Utility;

public class EnemyUIObj : MonoBehaviour
{
    //记录当前敌人的hp
    public UISlider hpslider;
    public UILabel hplabel;
    public UILabel attlabel;
    public UILabel nameLabel;
    EnemyEntity entity;
    public void Refresh(EnemyEntity entity)
    {
        this.entity = entity;
        if (entity == null)
        {
            attlabel.gameObject.SetActive(false);
            hplabel.text = "null";
            hpslider.value = 0;
            return;
        }
        nameLabel.text = entity.name;
        nameLabel.gradientTop = entity.levelTopColor;
        nameLabel.gradientBottom = entity.levelDownColor;
        attlabel.gameObject.SetActive(entity.attack > 0);
        attlabel.text = entity.attack.ToString();
        // Float division, so hp 30 of maxHp 120 gives 0.25 instead of integer 0.
        hpslider.value = (float)entity.hp / (float)entity.maxHp;
        hplabel.text = entity.hp.ToString();
    }
}
