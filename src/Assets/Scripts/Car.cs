/*
 * Idles until an object on layer 8 is within 0.2 units of RayOrigin toward negative x, or an
 * Enemy-tagged trigger touches it. It then drives toward negative x at 6 units per second, easing
 * its height onto layer 7 surfaces, destroying any non-boss enemies it touches, and removing
 * itself below x 1.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    float Height = 5;
    bool IsGo;
    public Transform RayOrigin;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void RayCheck()
    {
        // Casts 20 units down from 10 above the car. Hits below height 5 are ignored, so the car
        // keeps its last height, which starts at 5.
        if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 10, 0), new Vector3(0, -1, 0)), out RaycastHit Hit, 20, 1 << 7)) //只对7进行射线的打印
        {
            if (Hit.point.y >= 5 )
            {
                Height = Hit.point.y;


            }

        }
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, Height, transform.position.z), 20 * Time.deltaTime);

    }
    // Update is called once per frame
    void Update()
    {
        
        if (Physics.Raycast(new Ray(RayOrigin.position, new Vector3(-1, 0, 0)), out RaycastHit Hit, 0.2f, 1 << 8))
        {
            IsGo = true;
        }
        if (IsGo)
        {
            transform.Translate(-6 * Time.deltaTime, 0, 0);//往-x移动
            RayCheck();
        }


        if (transform.position.x < 1)
        {
            Destroy(gameObject);

        } 
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            IsGo = true;
        }
        if(other.gameObject.CompareTag("Enemy") && IsGo && !other.GetComponent<Enemy>().IsBoss)
        {
            SoundManager.Instance.audioSource.PlayOneShot(other.GetComponent<Enemy>().DeathSounds[0]);
            other.GetComponent<Enemy>().SummonSmokeAndStuff();
            Destroy(other.gameObject);
        }
    }
}
