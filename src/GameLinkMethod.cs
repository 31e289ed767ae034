/*
 * Parameterless public button callbacks, each forwarding to one static ZallalinSDKManager call for
 * sharing, more games or removing ads.
 */
using UnityEngine;

// 为Button调用指定函数,与SDK连接,采取新加类函数的形式调用,降低被更新上层代码的风险
public class GameLinkMethod : MonoBehaviour
{
    public void OnShareFaceBook()
    {
        ZallalinSDKManager.ShareFaceBook();
    }

    public void OnShareTwitter()
    {
        ZallalinSDKManager.ShareTwitter();
    }

    public void OnMoreGames()
    {
        ZallalinSDKManager.MoreGames();
    }

    public void OnRemoveAds()
    {
        ZallalinSDKManager.OnRemoveAds();
    }
}
