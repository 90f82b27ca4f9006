/*
 * Registry that maps a network name to one shared adapter instance. The list is built on the first
 * lookup, and each later call for the same name returns that same object, so its state persists
 * between callers.
 */
using System.Collections.Generic;
using Jalsarix.Mediation;

public class AdsFactory
{
    public AdsFactory()
    {


    }



    #region 
#pragma warning disable 219
    static List<AdBase> list = null;

    static void Init()
    {
        list = new List<AdBase>();
        list.Add(new FacebookAds());
        list.Add(new AdmobAds());
        list.Add(new VungleAds());
    
        list.Add(new AppLovinAds());
        list.Add(new UnityAds());
        list.Add(new IronSourceAds());
        list.Add(new FacebookInterstitial());
        list.Add(new AdmobInterstitialAd());
    }



    public static AdBase GetAdByName(string name)
    {
        if (list == null)
            Init();


        AdBase ad = null;

        foreach (AdBase adSystem in list)
        {
            // Ordinal, case-sensitive match; the first adapter in insertion order wins, and null
            // is returned when no name matches.
            if (string.Equals(adSystem.GetName(), name))
            {
                ad = adSystem;
                break;
            }
        }
        return ad;
    }










    #endregion
}
