/*
 * Represents one placement cell. It loads a material for its block type, shows a placement preview
 * when PlantCenter has this cell selected with a plant in hand, and flashes a red highlight
 * briefly after OnHighlighted. Each frame it casts a ray straight up against layer 10 to decide
 * whether something occupies the cell. HasPlant, which drives the preview, comes from that check.
 * Magma and nether brick cells are always treated as occupied.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Recomputed every frame in Update, so setting it from outside only lasts until the next
    /// frame.
    /// </summary>
    [HideInInspector]public bool HasPlant;

    public bool IsSoulSand;
    public SpriteRenderer spriterender;
    public SpriteRenderer highlight_red;
    /// <summary>
    /// Counts down from 0.1. The red highlight is on only while it is above 0.05.
    /// </summary>
    float High_timer;
    /// <summary>
    /// The same component as this, used for the identity check against PlantCenter.Instance.grid.
    /// </summary>
    Grid thisone;

    MeshRenderer meshrender;

    public GameObject target;

    BoxCollider _collider;


    public enum BlockType
    {
        Normal,
        Soul_Sand,
        Soul_soil,
        magma,
        nether_brick,
    }

    public BlockType type;


    private void Awake()
    {
        meshrender = GetComponent<MeshRenderer>();
    }

    public void OnHighlighted()
    {
        // Calling this every frame keeps the red highlight lit. After the last call it stays on
        // for about 0.05 s until the timer drops below 0.05.
        High_timer = 0.1f;
    }

    void HighLightTimer()
    {
        if (High_timer > 0f)
        {
            High_timer -= Time.deltaTime;
        }

        if (High_timer < 0.05f)
        {
            highlight_red.enabled = false;
        }      

        if(High_timer > 0.05f)
        {
            highlight_red.enabled = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<BoxCollider>();
        // Every cell's collider gets the "Smooth" physic material from Resources.
        _collider.material = Resources.Load("Smooth") as PhysicMaterial;
        highlight_red.enabled = false;
        thisone = GetComponent<Grid>();
        switch (type)
        {
            case BlockType.Normal: break;
            case BlockType.Soul_Sand:
                meshrender.material = Resources.Load("BlockMaterial/Materials/Soul_sand") as Material;
                // Only soul sand sets IsSoulSand. Soul soil loads a different material but leaves
                // the flag false.
                IsSoulSand = true;
                break;
            case BlockType.Soul_soil:
                meshrender.material = Resources.Load("BlockMaterial/Materials/Soul_soil") as Material;
                break;
            case BlockType.magma :
                meshrender.material = Resources.Load("BlockMaterial/Materials/magama") as Material;
                break;
            case BlockType.nether_brick:
                meshrender.material = Resources.Load("BlockMaterial/Materials/netherBrick") as Material;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        HighLightTimer();

        // The preview sprite appears only on the selected cell, with a plant chosen, and only
        // while the cell is unoccupied.
        if ((PlantCenter.Instance.grid == thisone) && PlantCenter.Instance.Plant != null && !HasPlant)
        {
            spriterender.enabled = true;
        }
        else
        {
            spriterender.enabled = false;
        }

        if (type != BlockType.magma && type != BlockType.nether_brick)
        {
            RaycastHit hit;
            if(Physics.Raycast(new Ray(transform.position, Vector3.up), out hit, 50f, (1 << 10)))
            {
                // A Player hit clears target but leaves HasPlant as it was. Any other layer-10
                // collider within 50 units above marks the cell occupied.
                if (!hit.collider.CompareTag("Player"))
                {
                    HasPlant = true;
                    target = hit.collider.gameObject;
                }
                else
                {
                    target = null;
                }
              
            }
            else
            {
                HasPlant = false;
                target = null;
            }
        }
        else
        {
            // These block types never run the ray check, so they never accept a plant.
            HasPlant = true;
        }
      
    }

    public void CreatePlant(GameObject thisplant)
    {
        // Moves the passed object itself half a unit above the cell, and the clone from
        // Instantiate inherits that position.
        thisplant.gameObject.transform.position = transform.position + Vector3.up * 0.5f;
        Instantiate(thisplant);
    }
}
