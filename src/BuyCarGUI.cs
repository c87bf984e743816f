/*
 * Hides the purchase panel at startup and provides a coroutine that shows the not-enough-money
 * object for one second, then hides it; callers must run it through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class BuyCarGUI : MonoBehaviour
{
    public GameObject NotEmoughMoney;
    public GameObject BuyGUI;
    public GameObject Button_Buy;
    public UILabel PriceLabel;

	// Use this for initialization
	void Start () {
        BuyGUI.SetActiveRecursively(false);
	}

    public IEnumerator IEShowNotEnoughMoney()
    {
        NotEmoughMoney.SetActiveRecursively(true);
        yield return new WaitForSeconds(1);
        NotEmoughMoney.SetActiveRecursively(false);
    }
}
