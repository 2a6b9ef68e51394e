using Utility;

/// <summary>
/// The start Unity would call: it makes the scene (SceneBuilder) and boots the game as a device does.
/// </summary>
public class GameMonoManager : SingletonMonoBehaviour<GameMonoManager>
{
    public string channelId = "local";

    private void Awake()
    {
        SceneBuilder.Build(transform);
    }

    private void Start()
    {
        SDKManager.Instance.BuglyInit();
        SDKManager.Instance.TalkingDataInit();
        SDKManager.Instance.CsjInit();
        AssetBundleLoadManager.Instance.InitAssetsManager(() =>
        {
            AssetBundleLoadManager.Instance.AddAssetTask("AudionSetting.asset", (asset, data) =>
            {
                AudioManager.Instance.AddAudionSettingConfig(asset as AudionSettingConfig);
            });
            StartPanel.Instance.OpenPanel();
        });
    }
}
