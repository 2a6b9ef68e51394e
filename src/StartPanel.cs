/*
 * Runs the title screen: start opens or closes the save chooser, continue enters the box map, and
 * there are rank, quit, settings and toggle buttons. The panel is shown and hidden by moving it,
 * not by deactivating it.
 */
using UnityEngine;
using Excel2Json;
using Utility;

public class StartPanel : SingletonMonoBehaviour<StartPanel>
{
    public UILabel versionLabel;
    public BoxMapManager boxMapManager;
    public RankPanel rankPanel;
    public ChooseSavePanel chooseSavePanel;

    public GameObject startBtn;
    public GameObject continuBtn;
    public GameObject rankBtn;
    public GameObject quitBtn;

    public GameObject A;

    public GameObject settingObj;
    public UISlider musicSlider;
    public void OpenPanel()
    {
        transform.localPosition = Vector3.zero;
        versionLabel.text = "V" + Application.version;
        // The rank button is shown only when at least one save exists.
        rankBtn.SetActive(PlayerBasicData.instance.saveDataList.Count > 0);
    }

    public void ClosePanel()
    {
        // Moves it 1500 units left, out of view, while keeping it active.
        transform.localPosition = Vector2.left * 1500;
    }
    public void OnClick_Start()
    {
        if(chooseSavePanel.gameObject.activeSelf)
        {
            chooseSavePanel.ClosePanel();
        }
        else
        {
            chooseSavePanel.OpenPanel();
        }
    }

    public void OnClick_Continu()
    {
        boxMapManager.OpenPanel();
        ClosePanel();
    }
    public void OnClick_Rank()
    {
        rankPanel.OpenPanel();
    }

    public void OnClick_A()
    {
        A.SetActive(!A.activeSelf);
    }


    public void OnClick_Quit()
    {
        Application.Quit();
    }
    public void OnClick_Setting()
    {
        // The slider is set to the current volume each time settings are toggled.
        settingObj.SetActive(!settingObj.activeSelf);
        musicSlider.value = AudioManager.Instance.volume;
    }
    
    public void OnChange_MusicSet()
    {
        AudioManager.Instance.SetVolume(musicSlider.value);
    }
}
