// Stand-in for the ad service, which is not rebuilt: it shows no ads and only prints a line for each call the game makes.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public void ShowGameStartADs() { Console.WriteLine("ad: ShowGameStartADs"); }
    public void ShowBottomADs() { Console.WriteLine("ad: ShowBottomADs"); }
    public void ShowFullScreenADs(string place) { Console.WriteLine("ad: ShowFullScreenADs " + place); }
    public void ShowProbabilityFullScreenAdCs(string place) { Console.WriteLine("ad: ShowProbabilityFullScreenAdCs " + place); }
    public void DestroyAllADs() { Console.WriteLine("ad: DestroyAllADs"); }
}
