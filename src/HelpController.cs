/*
 * Runs the tutorial. Shooting is off at Start, and after 2.2 s a ray is cast each frame along the
 * object's local down axis from 0.4 units above it. A hit on a "Safe" collider pauses the player's
 * revolving, allows shooting, shows a hint and stops every Rotator. A hit on "Danger" turns
 * shooting off. HelpCompleted stores helpShowed = 1 and shows page 4.
 */
using UnityEngine;

public class HelpController : MonoBehaviour
{
    [SerializeField]
    private PlayerController _player;
    [SerializeField]
    private Transform _levelManager;
    [SerializeField]
    private TextMesh helpTxt;

    bool HelpActive;
    void Start()
    {
        _player.shootAllowed = false;
        Invoke("ActivateHelp", 2.2f);
        helpTxt.text = string.Empty;
    }

    private void ActivateHelp()
    {
        HelpActive = true;
    }
    void Update()
    {
        if (!HelpActive)
            return;
        Debug.DrawRay(transform.position + transform.up * 0.4f, -transform.up * 4, Color.red);
        // RaycastAll returns every collider along the 4-unit ray, not just the first one.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position + transform.up * 0.4f, -transform.up * 4, 4f);
        foreach (var hit in hits)
        {
            // Colliders on layer 8 are skipped.
            if (hit.collider != null && hit.collider.gameObject.layer != 8)
            {
                Debug.Log(" help Ray hits " + hit.collider.gameObject.layer + hit.collider.tag);
                if (hit.collider.CompareTag("Safe"))
                {
                    _player.pauseRevolve = true;
                    _player.shootAllowed = true;
                    helpTxt.text = "点击清除灰色让小球到达中心\n";
                    // Setting speed to 0 on every Rotator in the scene freezes all orbits while
                    // the hint is shown.
                    foreach (var item in FindObjectsOfType<Rotator>())
                    {
                        item.rotationSpeed = 0;
                    }
                }
                else if (hit.collider.CompareTag("Danger"))
                {
                    _player.shootAllowed = false;
                }
            }
        }
    }
    public void NextHelp()
    {
        helpTxt.text = "现在让小球进入中心，完成关卡";
        _player.shootAllowed = true;
    }
    public void HelpCompleted()
    {
        HelpActive = false;
        UIHandler.Instance.ShowScores();
        helpTxt.text = "教学完成！";
        // Saving this flag records that the tutorial has been completed.
        PlayerPrefs.SetInt(GameEnums.helpShowed, 1);
        UIHandler.Instance.ShowPage(4,1);
    }
}
