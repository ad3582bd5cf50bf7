/*
 * A short-lived attack area that switches its own object off about 0.1 s after each enable. While
 * it is active, it takes 500 health from Plants, hurts the Player by 9 and hurts Enemies by 5,
 * skipping the Self object.
 */
using UnityEngine;

public class AtKnORM : MonoBehaviour
{
    private float timer;
    public GameObject Self;
    private void OnEnable()
    {
        timer = Time.time;
    }
    public void Setf()
    {
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (timer + 0.1f < Time.time)
        {
            timer = Time.time;
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Plants"))
        {
            // Health is reduced directly here rather than through Hurt.
            other.GetComponent<Plants>().Health -= 500;
        }
        if (other.gameObject.CompareTag("Player"))
        {
            other.GetComponent<Player_Steve>().Hurt(9);
        }
        if (other.gameObject.CompareTag("Enemy") && other.gameObject != Self)
        {
            other.GetComponent<Enemy>().Hurt(5);
        }


    }
}
