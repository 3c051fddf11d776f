// Stands in for the game's ads service, which is not rebuilt here: it shows no ad and counts the ads asked for.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public int adsShown;

    public virtual void showAd()
    {
        adsShown++;
    }
}
