/*
 * Holds the image and text references for one day's slot, which DailyBonus_BM fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class dailyBonusObj_BM : MonoBehaviour
{
public Image tick;
public Image thisImg;
public Text dayTxt;
public Text bonusTxt;
}
