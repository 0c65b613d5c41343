/*
 * Shows how many orbits are assigned and pops the object in from zero scale over one second with
 * an OutBack ease.
 */
using DG.Tweening;
using UnityEngine;

public class OrbitSet : MonoBehaviour
{
    [SerializeField]
    private GameObject[] orbits;
    [SerializeField]
    private TextMesh orbitsCountTxt;

    public bool multipleOrbited;

    int index;
    void Start()
    {
        orbitsCountTxt.text = orbits.Length.ToString();
        transform.DOScale(Vector3.zero, 1).From().SetEase(Ease.OutBack);
    }


}
