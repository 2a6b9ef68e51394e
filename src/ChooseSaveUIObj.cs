/*
 * Shows one save slot and acts on it: InitObj fills the time and level labels for the slot at
 * index, Click_Start switches to that slot and continues, and Click_Destory resets it after the
 * player confirms.
 */
using Utility;
using UnityEngine;
public class ChooseSaveUIObj : MonoBehaviour
{

    public int index;

    public UILabel timelabel;
    public UILabel levellabel;


    public GameObject destoryBtn;

    public void InitObj(int index)
    {
        this.index = index;

        ulong time = PlayerBasicData.instance.GetGameTime(index);

        int expPercent;
        int clevel = PlayerBasicData.instance.GetPlayerLevel(index,out expPercent);

        if (time > 0)
        {
            timelabel.text = GlobleHelper.ToTimeString(time,true);
            // Levels up to 11 read as stars, higher levels as a tier line, and both show the
            // experience percent.
            levellabel.text = clevel<=11? string.Format("{0}星({1}%)", clevel, expPercent) : string.Format("已成神 {0}阶({1}%)", clevel, expPercent);
            destoryBtn.SetActive(true);
        }
        else
        {
            timelabel.text = "空存档";
            levellabel.text = "";
            destoryBtn.SetActive(false);
        }
    }

    public void Click_Start()
    {
        //选择存档
        PlayerBasicData.instance.ChangeSaveIndex(index);
        // A slot with no played time gets a freshly initialised world before continuing.
        if (PlayerBasicData.instance.gametime <= 0)
        {
            //初始化世界
            PlayerBasicData.instance.CleanWorld();
        }
        ChooseSavePanel.Instance.ClosePanel();
        StartPanel.Instance.OnClick_Continu();
    }

    public void Click_Destory()
    {
        PopupPanel.Instance.ShowPopupMassage(
            "删除存档将永远消失"
            , () => { PlayerBasicData.instance.ResetGameTime(index); InitObj(index); }
            , () => { }
            , "确定", "取消");
    }
}
