/*
 * A login picker with three buttons. Each button records in PlayerPrefs whether the guest path was
 * chosen, attaches LoginCallback to the SDK, starts an SDK login with its own channel code string
 * and blocks further clicks for one second through canLogin. The SDK replies with a
 * comma-separated string. On "success" the piece hides and the second field becomes the save path.
 */
using System.Collections;
using UnityEngine;

public class GUIPiece_wechatLogin : GUIPiece
{
    public GUIButton wechatButton;
    public GUIButton qqButton;
    public GUIButton guestButton;
    private bool canLogin;
    private int count;

    protected override void Awake()
    {
        base.Awake();
        wechatButton.Clicked += wechatLogin;
        qqButton.Clicked += qqLogin;
        guestButton.Clicked += guestLogin;
        
        canLogin = true;
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        
    }

    protected override void OnHiding()
    {
        base.OnHiding();
    }

    public void LoginCallback(string msg)
    {
        // Any reply, successful or not, unlocks the buttons and detaches the handler.
        canLogin = true;
        Yodo1SDKManager.loginCallBack -= LoginCallback;
        string[] str = msg.Split(',');
        // Only a first field of "success" acts. Any other reply leaves the piece open for another
        // try. The path is read from the second field.
        if ("success".Equals(str[0]))
        {
            
            Hide();
            // After a logout, Save runs before setGamePath, so the current data is written before
            // the path changes. The save is then cleared and the game is reloaded before returning
            // to the title screen.
            if (Yodo1SDKManager.isClickLoginOut)
            {
                SaveGameManager.canSave();
                SaveGameManager.Save();
                SaveGameManager.setGamePath(str[1]);
                SaveGameManager.ClearSave();
                SaveGameManager.LoadGame();

                Yodo1SDKManager.isClickLoginOut = false;
                GUIScreenManager.Instance.gotoTile();
                

            }
            else
            {
                // Without a logout, the path is set first, so the following Save writes under the
                // new path.
                SaveGameManager.setGamePath(str[1]);
                SaveGameManager.canSave();
                SaveGameManager.Save();
            }
            if (PlayerPrefs.GetInt("showWarning") == 0)
            {
                // The flag is set to 1 on the first successful login and stays 1 after that.
                PlayerPrefs.SetInt("showWarning", 1);
            }

        }
        
    }

    public void wechatLogin(GUIButton button)
    {
        // Blocks double taps until a reply arrives or the one-second timer runs out.
        if (!canLogin) return;
        canLogin = false;
        
        PlayerPrefs.SetInt("guestLogin", 0);
        Yodo1SDKManager.loginCallBack += LoginCallback;
        Yodo1SDKManager.QQAndWechatLogin("2");
        StartCoroutine(waitSec());
    }

    public void qqLogin(GUIButton button)
    {
        if (!canLogin) return;
        canLogin = false;

        PlayerPrefs.SetInt("guestLogin", 0);
        Yodo1SDKManager.loginCallBack += LoginCallback;
        Yodo1SDKManager.QQAndWechatLogin("1");
        StartCoroutine(waitSec());
    }

    public void guestLogin(GUIButton button)
    {
        if (!canLogin) return;
        canLogin = false;

        PlayerPrefs.SetInt("guestLogin", 1);
        Yodo1SDKManager.loginCallBack += LoginCallback;
        Yodo1SDKManager.QQAndWechatLogin("4");
        StartCoroutine(waitSec());
        
    }

    
    IEnumerator waitSec()
    {
        // This reopens the buttons even if no reply comes, so a lost callback cannot lock them.
        // WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(1);
        canLogin = true;
    }
}
