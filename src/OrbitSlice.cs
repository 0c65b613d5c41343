/*
 * Represents one breakable slice. _colors holds one colour per strength level, and slot 0 is the
 * colour given at creation. Each Validate spawns the effect at the point child, tinted with the
 * current strength colour. It then destroys the slice at strength 1, or lowers strength and
 * recolours.
 */
using UnityEngine;

public class OrbitSlice : MonoBehaviour
{
    public Color[] _colors;

    private SpriteRenderer _renderer;

    [SerializeField]
    private GameObject effect;
    [SerializeField]
    private GameObject point;
    public int strength = 1;
    private void Awake()
    {
        _renderer = GetComponentInChildren<SpriteRenderer>();
        // Overrides the serialized value with the second child, so the slice needs at least two
        // children.
        point = transform.GetChild(1).gameObject;
    }
    void Start()
    {

    }

    public void SetOrgColor()
    {
        _colors[0] = _renderer.color;
    }
    public void Validate(Vector3 pos)
    {
        var go = Instantiate(effect, point.transform.position, point.transform.rotation);
      
        var mainModule = go.GetComponent<ParticleSystem>().main;
        // strength must lie between 1 and _colors.Length. For example, strength 3 tints with
        // _colors[2] and then shows _colors[1].
        mainModule.startColor = _colors[strength - 1];
        if (strength <= 1)
        {
            Destroy(gameObject);
        }
        else
        {
            strength--;
            Debug.Log("Strength" + strength);
            ApplyColor();
        }
    }
    public void ApplyColor()
    {
        _renderer.color =  _colors[strength - 1];
    }
}
