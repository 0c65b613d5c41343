/*
 * Builds a playable level from LevelData. It tints the target and player with the selected skin
 * colour, places the player and creates a "Level" root holding one Rotator per orbit. Each orbit
 * gets one slice prefab per colour, spaced evenly, tagged Danger when it matches dangerColor and
 * given a strength. Multi-orbit levels show only the first orbit, and ShowNextOrbit reveals the
 * rest one at a time. The static currentLevel and targetSet are shared across LevelManager
 * instances. ReachedEffect chains into AfterAnimation and DestroyReached for the end-of-level
 * animation.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// GetShapeType maps each value to a prefab. two_1 has no branch of its own and takes the fallback
/// shapeSet1[0].
/// </summary>
public enum pieceType
{
    single_1,
    eight_1, eight_2, eight_3,
    two_1, two_2, two_3,
    three_1, three_2, three_3,
    four_1, four_2, four_3,
    sixteen_1, sixteen_2,sixteen_3,
    line_1,line_2
}
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Static and kept between builds. StartTheGame overrides it only in challenge or test mode,
    /// and GameManager reads it for the heading.
    /// </summary>
    public static int currentLevel = 0;
    [HideInInspector]
    public GameObject[] shapeSet1;
    [HideInInspector]
    public GameObject[] shapeSet2;
    [HideInInspector]
    public GameObject[] shapeSet3;
    [HideInInspector]
    public GameObject[] shapeSet4;
    [HideInInspector]
    public GameObject[] shapeSet5;

    [HideInInspector]
    public GameObject[] lineSet;


    [SerializeField]
    private LevelData[] lvlData;

    [SerializeField]
    private TextMesh orbitsCountTxt;

    [SerializeField]
    private SpriteRenderer target;
    [SerializeField]
    private PlayerController _player;


    /// <summary>
    /// Static, so only the newest level root survives, even when GameManager switches to another
    /// LevelManager.
    /// </summary>
    private static GameObject targetSet;
    
    [SerializeField]
    private Transform upgradeContainer;
    [SerializeField]
    private bool TestLevel;

    [SerializeField]
    private int levelNeed;

    private bool isReverseRotationLevel;

    /// <summary>
    /// In multi-orbit levels this holds how many orbits are still hidden.
    /// </summary>
    public int totalOrbits;
    private Rotator[] orbits;
    private int nextOrbit;

    /// <summary>
    /// Indexed by the number of slices in an orbit, giving the angle between neighbouring slices.
    /// For example, 4 gives 90 and 8 gives 45. Counts above 27 index past the array.
    /// </summary>
    float[] angles = new float[] { 0, 0, 180, 120, 90, 90, 45, 45, 45, 45, 45, 45, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f, 22.5f };
    void Start()
    {
    }
    public void StartTheGame()
    {
        if (GameManager.isChallengeMode)
        {
            // Challenge mode uses the picked challenge and TestLevel uses levelNeed. Otherwise
            // currentLevel keeps its value.
            currentLevel = ChallangesHandler.instance.challengeLevel;
        }
        else if (TestLevel)
        {
            currentLevel = levelNeed;
        }
        CreateLevel(currentLevel);
        // Runs after CreateLevel so the heading reads the final currentLevel.
        UIHandler._Manager.InitLevel();
    }
    public void CreateLevel(int level)
    {

        // The skin colour comes from the child of upgradeContainer at UIHandler.skinIndex. The
        // target and the player share it.
        target.color = upgradeContainer.GetChild(UIHandler.skinIndex).GetComponent<UnityEngine.UI.Image>().color;
        _player._renderer.color = upgradeContainer.GetChild(UIHandler.skinIndex).GetComponent<UnityEngine.UI.Image>().color;

        _player.revolveSpeed = lvlData[level].playerSpeed;

        // Only y is set, placing the player at playerDisance. x and z stay as they were.
        _player.transform.position = new Vector3(_player.transform.position.x, lvlData[level].playerDisance, _player.transform.position.z);

        _player.transform.eulerAngles = Vector3.zero;

        // The player stays idle for one second, until ActivatePlayer clears the flag.
        _player.isPlayerIdle = true;
        Invoke("ActivatePlayer", 1);

        if (targetSet)
        {
            Destroy(targetSet);
        }
        targetSet = new GameObject();
        targetSet.name = "Level";
        isReverseRotationLevel = false;
        totalOrbits = 0;
        nextOrbit = 0;

        if(lvlData[level].needRRotation)
        {
            isReverseRotationLevel = true;
        }
        for (int i = 0; i < lvlData[level].orbits.Length; i++)
        {
            GameObject OG = new GameObject();
            OG.name = "Orbit " + i;
            OG.transform.SetParent(targetSet.transform);

           Rotator rt =  OG.AddComponent<Rotator>();
           rt.rotationSpeed =  lvlData[level].orbits[i].speed;
            rt.gameDepended = true;

            for (int j = 0; j < lvlData[level].orbits[i]._colors.Length; j++)
            {
                GameObject G = Instantiate(GetShapeType(level, i));
                // This is an exact colour match against dangerColor. The tag goes on the first
                // child, which HelpController's ray checks.
                if (lvlData[level].orbits[i]._colors[j] == lvlData[level].dangerColor)
                {
                    G.transform.GetChild(0).tag = "Danger";
                }
                G.GetComponentInChildren<SpriteRenderer>().color = lvlData[level].orbits[i]._colors[j];
                // Called after the renderer colour is set so slot 0 records the level colour.
                G.GetComponentInChildren<OrbitSlice>().SetOrgColor();
                // When strengths is shorter than the colour list, the prefab's own strength is
                // kept.
                if (lvlData[level].orbits[i].strengths.Length> j)
                {
                    G.GetComponentInChildren<OrbitSlice>().strength = lvlData[level].orbits[i].strengths[j];
                }
                // Strength above 1 switches the slice to its own _colors entry for that strength.
                if(G.GetComponentInChildren<OrbitSlice>().strength> 1)
                {
                    G.GetComponentInChildren<OrbitSlice>().ApplyColor();
                }
                // Line pieces keep the prefab's scale.
                if (lvlData[level].orbits[i].type != pieceType.line_1 && lvlData[level].orbits[i].type != pieceType.line_2)
                {
                    G.transform.localScale = Vector3.one * lvlData[level].orbits[i].scaleVal;
                }
                // For example, with 4 colours the slice at j = 2 is turned to 2 × 90 = 180
                // degrees.
                G.transform.eulerAngles = Vector3.forward * (j * angles[lvlData[level].orbits[i]._colors.Length]);
                G.transform.SetParent(OG.transform);
            }

            // Each orbit sits 0.1 units further along z than the one before it.
            OG.transform.position += Vector3.forward * (0.1f * i);
        }

        if(lvlData[level].multiOrbits)
        {
            // All orbits are still active here, so hierarchy order puts orbit i at orbits[i].
            orbits = targetSet.GetComponentsInChildren<Rotator>();
            for (int i = 0; i < orbits.Length; i++)
            {
                orbits[i].gameObject.SetActive(false);
            }
            // Counts the hidden orbits. For example, 3 orbits show "2" with only orbit 0 active.
            totalOrbits = lvlData[level].orbits.Length -1;

            orbits[nextOrbit].gameObject.SetActive(true);
            orbitsCountTxt.text = totalOrbits + string.Empty;
        }
        else
        {
            orbitsCountTxt.text = string.Empty;
        }

        targetSet.transform.DOScale(Vector3.zero, 0.7f).From();

    }

    /// <summary>
    /// Reveals the next orbit with a scale-in and lowers the hidden count. The label goes blank at
    /// 0. More calls than there are hidden orbits run past the end of orbits.
    /// </summary>
    public void ShowNextOrbit()
    {
        nextOrbit++;
        totalOrbits--;
        orbitsCountTxt.text = totalOrbits > 0 ? totalOrbits + string.Empty : string.Empty;
        orbits[nextOrbit].gameObject.SetActive(true);
        orbits[nextOrbit].transform.DOScale(Vector3.zero, 0.7f).From();
    }
    private void ActivatePlayer()
    {
        _player.isPlayerIdle = false;
    }

    /// <summary>
    /// Returns the prefab for an orbit's pieceType. Any value without a branch gets shapeSet1[0].
    /// </summary>
    private GameObject GetShapeType(int lvl, int index)
    {
        if (lvlData[lvl].orbits[index].type == pieceType.single_1)
        {
            return shapeSet1[0];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.two_2)
        {
            return shapeSet1[1];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.two_3)
        {
            return shapeSet1[2];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.three_1)
        {
            return shapeSet2[0];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.three_2)
        {
            return shapeSet2[1];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.three_3)
        {
            return shapeSet2[2];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.four_1)
        {
            return shapeSet3[0];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.four_2)
        {
            return shapeSet3[1];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.four_3)
        {
            return shapeSet3[2];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.eight_1)
        {
            return shapeSet4[0];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.eight_2)
        {
            return shapeSet4[1];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.eight_3)
        {
            return shapeSet4[2];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.sixteen_1)
        {
            return shapeSet5[0];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.sixteen_2)
        {
            return shapeSet5[1];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.sixteen_3)
        {
            return shapeSet5[2];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.line_1)
        {
            return lineSet[0];
        }
        else if (lvlData[lvl].orbits[index].type == pieceType.line_2)
        {
            return lineSet[1];

        }

        return shapeSet1[0];
    }

    public void ChangeOrbitsDirection()
    {
        if (isReverseRotationLevel)
        {
            // Flips the sign of every Rotator in the scene, not only this level's orbits.
            foreach (var item in FindObjectsOfType<Rotator>())
            {
                item.rotationSpeed *= -1;
            }
        }
    }

    GameObject reachedCircle;
    public void ReachedEffect()
    {
        orbitsCountTxt.text = string.Empty;
        // The copy of the target is placed 2 units toward the camera and grows to 50 times its
        // size in 0.5 s. AfterAnimation then shrinks it back over 1 s and DestroyReached removes
        // it. Only the latest copy is held in reachedCircle.
        reachedCircle = Instantiate(target.gameObject, target.transform.position + Vector3.back * 2, Quaternion.identity);
        reachedCircle.transform.DOScale(Vector3.one * 50, 0.5f).OnComplete(AfterAnimation).SetEase(Ease.Linear);
    }

    void AfterAnimation()
    {
        UIHandler.Instance.NextStage();
        reachedCircle.transform.DOScale(Vector3.one, 1f).OnComplete(DestroyReached).SetEase(Ease.Linear);
    }

    void DestroyReached()
    {
        GameObject.Destroy(reachedCircle);
    }

    /// <summary>
    /// Rebuilds whatever currentLevel holds and refreshes the heading. This method and
    /// CreteNextChallenge do not change currentLevel themselves.
    /// </summary>
    public void CreteNextStage()
    {
            CreateLevel(currentLevel);
        UIHandler._Manager.InitLevel();
    }
    public void CreteNextChallenge()
    {
        CreateLevel(currentLevel);
        UIHandler._Manager.InitLevel();
    }
    public int totalLevelsHave()
    {
        return lvlData.Length;
    }
}
[System.Serializable]
public class LevelData
{
    /// <summary>
    /// When true, CreateLevel shows the orbits one at a time.
    /// </summary>
    public bool multiOrbits ;
    public Color dangerColor;
    /// <summary>
    /// Lets ChangeOrbitsDirection reverse rotation in this level.
    /// </summary>
    public bool needRRotation;
    public float playerSpeed = 0.8f;
    public float playerDisance = 7;
    public OrbitData[] orbits;
}
[System.Serializable]
public class OrbitData
{
    public pieceType type;
   public Color[] _colors;
    [Space]
    public float scaleVal;
    [Space]
    public float speed;
    [Space]
    public int[] strengths = new int[16] { 1,1,1,1,1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,1 };
}
