/*
 * Drives a giant zombie registered as the static instance in Awake. Once CameraMove reports
 * IsStart, it fires a random attack every 6 s, and it keeps easing back toward its starting
 * position.
 */
using UnityEngine;

public class Enemy_GiantZombie : MonoBehaviour
{
    [HideInInspector]
    public Animator _animator;
    float Timer;
    float Bettwen;
    public Enemy enemy;

    public Vector3 XX;

    public static Enemy_GiantZombie instance;

    private void Awake()
    {
        Bettwen = 6.0f;
        instance = this;
       enemy = GetComponent<Enemy>();
    }

    private void Start()
    {
        XX = transform.position;
    }

    private void Update()
    {
        if (CameraMove.instance.IsStart)
        {
            Timer += Time.deltaTime;
        }
        
        if (Timer > Bettwen)
        {
            Timer = 0;
            // The int range excludes 4, so IsAttack is 1, 2 or 3. This class never assigns
            // _animator, so that field has to be set through its public slot.
            _animator.SetInteger("IsAttack", UnityEngine.Random.Range(1,4));
        }
        transform.position = Vector3.Lerp(transform.position, XX, 3 * Time.deltaTime);
    }
}
