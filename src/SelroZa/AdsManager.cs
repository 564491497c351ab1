/*
 * Drives the IronSource ad agent: it shows interstitials and destroys banners, and it loads a
 * banner only while no-ads is not owned.
 */
using UnityEngine;

namespace SelroZa
{
public class AdsManager : MonoBehaviour
{
    public void ShowIntertistial()
    {
        IronSource.Agent.showInterstitial();
    }

    public void DestroyBanner()
    {
        IronSource.Agent.destroyBanner();
    }

    /// <summary>
    /// No banner while no-ads is owned.
    /// </summary>
    public void Showagainbaner()
    {
        if (GameManager._theGamemanagerInstance.noads == 1)
        {
            return;
        }
        IronSource.Agent.loadBanner();
    }
}
}
