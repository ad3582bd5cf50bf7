/*
 * Controls a flying Ghast that drifts along +x at a height set from the ground below it. Once it
 * is past a random x between 5 and 6, it stops and sets IsAttack whenever a plant or the player
 * sits ahead in its z lane. Shoot spawns a FireBall aimed at TargetTrans and swaps to an alternate
 * material for 0.8 s. In the Atalas scene it is display-only and is destroyed once CameraMove
 * reports IsStart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Ghast : MonoBehaviour
{
    Rigidbody rb;
    public bool IsShow;
    public float MoveSpeed;
    public SkinnedMeshRenderer Mrenderer;
    public Material[] materials;
    Animator animator;
    public Transform FirePoint;
    float RandomStartPos;
    public AudioClip[] clips;

    public Transform TargetTrans;
    public GameObject bullet;
    bool IsStop;
    float HeightOffSet;

    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }

        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        RandomStartPos = Random.Range(5f, 6f);
    }

    // Update is called once per frame
    void Update()
    {
        CheckGroundHeiht();
        if (IsShow&&CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
        if (transform.position.x>RandomStartPos)
        {
            // FindTheSameWayPlants rescans all tagged objects on every call, and it runs twice
            // here when a target exists.
            if (FindTheSameWayPlants()!=null)
            {
                IsStop = true;
                TargetTrans = FindTheSameWayPlants().transform;
                animator.SetBool("IsAttack",true);
            }
            else
            {
                IsStop = false;
                animator.SetBool("IsAttack", false);
            }
        }
    }

    private void CheckGroundHeiht()
    {

        RaycastHit hit;
        Ray ray = new Ray(transform.position,new Vector3(0,-1,0));
        if (Physics.Raycast(ray, out hit, 50, 1 << 7))
        {
            // The ray goes straight down up to 50 units on layer 7 only. A ground object at y 6
            // gives offset 1, so the target height below becomes 9.68. With no hit, the previous
            // offset is kept.
            HeightOffSet=hit.transform.position.y-5;
        }
        if (!IsShow)
        {
            // A lerp factor of deltaTime eases the height toward the target instead of snapping,
            // and display copies keep their placed height.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 8.68f + HeightOffSet, transform.position.z), 1 * Time.deltaTime);
        }

    }


    private void FixedUpdate()
    {
        if (!IsShow&&!IsStop)
        {
            rb.velocity = new Vector3(MoveSpeed, rb.velocity.y, rb.velocity.z);
        }
        else
        {
            // Zeroes all axes, y included, so a stopped or display Ghast hovers in place.
            rb.velocity = Vector3.zero;
        }
    }

    public void Shoot()
    {
        SoundManager.Instance.audioSource.PlayOneShot(clips[0]);
        // Values are written onto the prefab before Instantiate so the new fireball copies them;
        // TargetTrans has to have been set by Update first.
        bullet.GetComponent<FireBall>().StartPos = FirePoint.position;
        bullet.GetComponent<FireBall>().TargetPos = TargetTrans.position;
        bullet.transform.position = FirePoint.position;
        Instantiate(bullet);
        Mrenderer.material = materials[1];
        Invoke("ReSetMaterial", 0.8f);
    }

    void ReSetMaterial()
    {
        Mrenderer.material = materials[0];
    }

    public GameObject FindTheSameWayPlants()
    {
        GameObject finalplant = null;
        GameObject[] plants = GameObject.FindGameObjectsWithTag("Plants");
        GameObject[] PlantAndPlayer = new GameObject[plants.Length+1];
        for (int i = 0; i < plants.Length; i++)
        {
            PlantAndPlayer[i] = plants[i];
        }
        // The player goes in the last slot so it competes with plants for the nearest target.
        PlantAndPlayer[plants.Length] = GameObject.FindGameObjectWithTag("Player");

        if (PlantAndPlayer != null)
        {
            // This cheap lane check does not require the object to be ahead, so the search below
            // may still return null.
            if (IsTheSameWay(PlantAndPlayer))
            {
                    float distance = Mathf.Infinity;
                    Vector3 position = transform.position;
                    foreach (GameObject go in PlantAndPlayer)
                    {
                        Vector3 diff = go.transform.position - position;
                        float curDistance = diff.sqrMagnitude;
                        // Keeps the nearest object by squared distance among those strictly ahead
                        // in x and strictly within 1 unit of this z.
                        if (curDistance < distance && go.transform.position.x - position.x > 0f && go.transform.position.z - 1f < transform.position.z && go.transform.position.z + 1f > transform.position.z)
                        {
                            finalplant = go;
                            distance = curDistance;
                        }
                    }
                }
        }
        return finalplant;
    }


    public bool IsTheSameWay(GameObject[] plants)
    {
        int count = 0;
        for (int i = 0; i < plants.Length; i++)
        {
            if (plants[i].transform.position.z < transform.position.z + 1  && plants[i].transform.position.z > transform.position.z - 1 )
            {
                // A single object in the lane is enough, so the loop stops at the first match.
                count = 1;
                break;
            }
        }
        if (count == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
