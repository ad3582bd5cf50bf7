/*
 * Runs a Skeleton archer that walks along +x. It stops to shoot once it is past a random x between
 * 7.5 and 8.5 and a forward ray finds something on layer 10 within 13.5 to 14.5 units. Each frame
 * it mirrors its MeshRenderer color onto its skinned mesh, and it turns its BoxCollider off once
 * the shared Enemy component reports death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Skeleton : MonoBehaviour
{
    BoxCollider m_SkeletonCollider;
    Animator animator;
    Rigidbody rb;
    Enemy enemy;
    public GameObject Arrow;
    public Transform ShootPoint;
    public float MoveSpeed;
    public MeshRenderer meshrender;
    public SkinnedMeshRenderer skinned;
    public bool IsShow;
    float Raylength;
    float RandomBegan;
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        RandomBegan = Random.Range(7.5f,8.5f);
        Raylength = Random.Range(13.5f,14.5f);
        m_SkeletonCollider = GetComponent<BoxCollider>();
        enemy = GetComponent<Enemy>();

        animator = GetComponent<Animator>();
        if (!IsShow)
        {
            animator.SetBool("IsWalk",true);

        }
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
        // Copies the color every frame, so any tint put on meshrender's material also shows on the
        // skinned mesh.
        skinned.material.color = meshrender.material.color;
        if (enemy.IsDead)
        {
            m_SkeletonCollider.enabled = false;
        }
        RaycastHit hit;
        Ray ray = new Ray(ShootPoint.position, new Vector3(1, 0, 0));
        if (Physics.Raycast(ray, out hit, Raylength, 1 << 10)&&transform.position.x>RandomBegan)
        {
            animator.SetBool("IsShoot", true);
            MoveSpeed = 0;
        }
        else
        {
            animator.SetBool("IsShoot", false);
            // MoveSpeed is reset to 0.8 on every frame the shot condition fails, which replaces
            // any inspector value.
            MoveSpeed = 0.8f;
        }
    }

    private void FixedUpdate()
    {
        if (!IsShow)
        {
            rb.velocity = new Vector3(MoveSpeed * enemy.BlockLimitSpeed*enemy.SoulLimit, rb.velocity.y,rb.velocity.z);
        }
    }

    public void Shoot()
    {
        Arrow.transform.position = ShootPoint.transform.position;
        Instantiate(Arrow);
    }
}
