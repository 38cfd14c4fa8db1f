/*
 * Two static helpers: one reports whether Unity sees any network reachability, and one splits a
 * dotted version string into three unsigned numbers.
 */
using UnityEngine;


using ZStart.Core.Model;
using ZStart.Core.View;
using ZStart.Core.Enum;

using SelneRo.IO.Model;


public class NetworkUtil
{

    private NetworkUtil()
    {

    }

    public static bool CheckNetworkAvailable()
    {
        // Both carrier data and local-area networks count as available.
        bool available = false;

        NetworkReachability ret = Application.internetReachability;

        if (ret == NetworkReachability.NotReachable)
        {
            available = false;
        }
        else if (ret == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            available = true;
        }
        else if (ret == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            available = true;
        }

        return available;
    }

    //解析游戏版本号
    public static uint[] ParseGameVersion(string version)
    {
        // Only exactly three dot-separated parts are parsed, so "1.2.3" gives [1,2,3]. Any other
        // count returns [0,0,0], and a non-numeric part makes uint.Parse throw.
        string[] versions = version.Split('.');

        uint[] uints = new uint[3];
        if (versions != null && versions.Length == 3)
        {
            uints[0] = uint.Parse(versions[0]);
            uints[1] = uint.Parse(versions[1]); 
            uints[2] = uint.Parse(versions[2]);
        }
        return uints;
    }
}
