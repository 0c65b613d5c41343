/*
 * Drives the player piece. While it is idle-free and not flying, it orbits the world origin; a
 * click records the launch point and flies it straight toward the origin. During flight, a short
 * ray through the piece classifies the first collider it meets by tag: Safe scores and sends it
 * back to the launch point, Danger pauses the game and opens the fail UI, and Target either ends
 * the level or advances to the next orbit. The flags isPlayerIdle, moveToTarget, shootAllowed and
 * pauseRevolve gate every step of Update, and the positions saved by Shoot are what the return
 * paths restore.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{

    /// <summary>
    /// Launch position and rotation captured by Shoot; every return tween and the completion
    /// callbacks restore them.
    /// </summary>
    Vector3 originalPos;
    Vector3 beforeRotation;
    Rigidbody2D _rigidbody2D;
    Collider2D myCollider;
    [SerializeField] TrailRenderer trail;
    [SerializeField] GameManager _manager;
    [SerializeField] bool needTrail;
    [HideInInspector] public SpriteRenderer _renderer;
    public bool moveToTarget;
    [SerializeField] public float revolveSpeed;
    [SerializeField] public float hitSpeed;
    [SerializeField] Transform targetObj;
    LayerMask targLayer;
    [HideInInspector] public bool pauseRevolve;
    /// <summary>
    /// While true, Update does nothing. It is set on any hit, and cleared only by OrgPosReached or
    /// NextOrbit.
    /// </summary>
    public bool isPlayerIdle = true;
    [HideInInspector] public bool shootAllowed = true;
    Transform targetObject;
    public int coinsEarned;
    void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<Collider2D>();
        _renderer = GetComponentInChildren<SpriteRenderer>();
        Debug.Log("player SKin " + UIHandler.skinIndex);
        // UIHandler.skinIndex must already be set when this Awake runs, because it indexes the
        // manager's skin array directly.
        _renderer.sprite = _manager.playerSkins[UIHandler.skinIndex];
        trail.enabled = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        originalPos = transform.position;
        targLayer = LayerMask.NameToLayer("Default");
    }

    // Update is called once per frame
    void Update()
    {
        // Idle or globally paused means no movement, no input and no hit detection this frame.
        if(isPlayerIdle || GameManager.GamePaused)
            return;

        if(moveToTarget)
        {
            // The step is scaled by 50 and by frame time; for example, hitSpeed 0.2 at 60 fps
            // moves about 0.167 units per frame, or 10 units per second.
            _rigidbody2D.transform.position = Vector3.MoveTowards(transform.position,Vector3.zero, hitSpeed*50f*Time.deltaTime);
        }
        else
        {
            if(!pauseRevolve)
                transform.RotateAround(Vector3.zero, Vector3.forward, revolveSpeed*50f*Time.deltaTime); 
        }

        // A click is ignored during flight, so a shot cannot be restarted midway.
        if(Input.GetMouseButtonDown(0) && shootAllowed && !moveToTarget)
        {
            Shoot();
        }

        Debug.DrawRay(transform.position+transform.up*0.4f, -transform.up*0.8f,Color.blue);
        // The ray starts 0.4 along local up and runs 0.8 back through the centre, so it covers the
        // segment from +0.4 to -0.4 around the piece.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position+transform.up*0.4f, -transform.up*0.8f, 0.8f);
        foreach(RaycastHit2D hit in hits)
        {
            // Colliders on layer 8 are ignored. Because moveToTarget is cleared on the first
            // match, later hits in the same array are skipped.
            if(hit.collider!=null && hit.collider.gameObject.layer!=8 && moveToTarget)
            {
                Debug.Log(" Ray hits "+hit.collider.gameObject.layer+hit.collider.name);
                moveToTarget = false;
                // The collider stays off until a completion callback re-enables it, so the return
                // trip cannot trigger new collisions.
                myCollider.enabled = false;
                
                if(hit.collider.CompareTag("Safe"))
                {
                    SoundManager.obj.PlaySource1Clip(0);
                    // The slice is expected to be the parent of the tagged collider and to carry
                    // OrbitSlice.
                    hit.collider.transform.parent.GetComponent<OrbitSlice>().Validate(transform.position);
                    isPlayerIdle = true;
                    // The 0.15-second return ends in OrgPosReached, which clears idle and restores
                    // the pre-shot rotation.
                    transform.DOMove(originalPos, 0.15f).OnComplete(()=> OrgPosReached());
                    Debug.Log(string.Empty+UIHandler._Manager._levelManager.name);
                    UIHandler._Manager._levelManager.ChangeOrbitsDirection();
                    GameManager.IncreaseScore();
                    if(GameManager.isHelpLevel)
                    {
                        GetComponent<HelpController>().NextHelp();
                    }
                }
                else if(hit.collider.CompareTag("Danger"))
                {
                    SoundManager.obj.PlaySource1Clip(2);
                    isPlayerIdle = true;
                    GameManager.GamePaused = true;
                    UIHandler.Instance.Fail();
                    // From() animates the camera from red back to its current colour over one
                    // second.
                    Camera.main.DOColor(Color.red, 1f).From();
                    SoundManager.obj.PauseBgOf(0);
                }
                else if(hit.collider.CompareTag("Target"))
                {
                    SoundManager.obj.PlaySource1Clip(1);
                    if(GameManager.isHelpLevel)
                    {
                        targetObject = hit.collider.transform;
                        HelpTargetReach();
                        // In the help level, the piece stays idle and hidden after reaching the
                        // target, and control passes to HelpController.
                        return;
                    }
                    targetObject = hit.collider.transform;
                    isPlayerIdle = true;
                   // When orbits remain, the piece hides, flies back over one second, and
                   // reappears in NextOrbit while the level manager shows the next orbit after one
                   // second.
                   if(UIHandler._Manager._levelManager.totalOrbits>0)
                    {
                        UIHandler._Manager._levelManager.Invoke("ShowNextOrbit", 1f);
                        _renderer.enabled = false;
                        transform.DOMove(originalPos, 1f).OnComplete(()=> NextOrbit());
                        targetObject.DOPunchScale(Vector3.one*1.1f, 0.6f, 4, 0.5f);
                    }
                    else
                    {
                        // With no orbits left, the piece lands on the target and stays idle;
                        // TagetReached plays the finish effect.
                        transform.DOMove(hit.collider.transform.position, 0.5f).OnComplete(()=> TagetReached());
                    }
                    
                }
                
            }
        }
    }

    /// <summary>
    /// Handles reaching the target in the help level: it hides the piece, punches the target and
    /// tells HelpController the step is done.
    /// </summary>
    void HelpTargetReach()
    {
        isPlayerIdle = true;
        _renderer.enabled = false;
        targetObject.DOPunchScale(Vector3.one*1.1f, 0.6f, 4, 0.5f);
        GetComponent<HelpController>().HelpCompleted();
    }
    
    /// <summary>
    /// Runs after the one-second return when another orbit follows. It makes the piece visible,
    /// active and collidable again at its pre-shot rotation.
    /// </summary>
    void NextOrbit()
    {
        _renderer.enabled = true;
        isPlayerIdle =false;
        transform.eulerAngles = beforeRotation;
        myCollider.enabled = true; 
        if(needTrail)
        {
            trail.enabled = false;
        }
    }

    /// <summary>
    /// Resumes play after a fail. It shows the piece, stops any flight and tweens it back to the
    /// last launch point; OrgPosReached then clears the idle flag.
    /// </summary>
    public void Continue()
    {
        _renderer.enabled = true;
        moveToTarget = false;
        myCollider.enabled = false;
        transform.eulerAngles = beforeRotation;
        transform.DOMove(originalPos, 0.15f).OnComplete(()=> OrgPosReached());
    }
    void TagetReached()
    {
        targetObject.DOPunchScale(Vector3.one*1.1f, 0.6f, 4, 0.5f);
        UIHandler._Manager._levelManager.ReachedEffect();
    }

    /// <summary>
    /// Completion callback for the return tweens. It clears idle, restores rotation and collision,
    /// and turns off the trail.
    /// </summary>
    void OrgPosReached()
    {
        isPlayerIdle =false;
        transform.eulerAngles = beforeRotation;
        myCollider.enabled = true; 
        if(needTrail)
        {
            trail.enabled = false;
        }
    }
    /// <summary>
    /// Starts a flight and snapshots position and rotation, so that every return path can restore
    /// them.
    /// </summary>
    public void Shoot()
    {
        moveToTarget = true;
        originalPos = transform.position;
        beforeRotation = transform.eulerAngles;
        if(needTrail)
        {
            trail.enabled = true;
        }

    }

  
}
