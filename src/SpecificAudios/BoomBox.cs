/*
 * Applies a blast to whatever enters its trigger. A normal blast hurts the Player by 10,
 * non-AntiBoom Plants by Damage and Enemies by 6, while a fire blast plants FirePref on each Grid
 * it touches. Both kinds ignite any TNT Block and push it away from the centre.
 */
using UnityEngine;

public class BoomBox : MonoBehaviour
{
    public int Damage;
    public bool IsFireBoom;
    public GameObject FirePref;

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (!IsFireBoom)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                other.GetComponent<Player_Steve>().Hurt(10);
            }
            if (other.gameObject.CompareTag("Plants") && !other.GetComponent<Plants>().AntiBoom)
            {
                other.GetComponent<Plants>().Hurt(Damage);
            }
            if (other.gameObject.CompareTag("Enemy"))
            {
                other.GetComponent<Enemy>().Hurt(6);
            }
            if (other.gameObject.CompareTag("Block") && other.gameObject.GetComponent<TNT>() != null)
            {
                other.gameObject.GetComponent<TNT>().Ingnite();
                // Normal blasts launch TNT at 20 units per second, directly away from the blast.
                other.gameObject.GetComponent<TNT>().body.velocity = (other.gameObject.transform.position - transform.position).normalized * 20;
            }
        }
        else
        {
            if (IsFireBoom && other.gameObject.CompareTag("Grid"))
            {
                other.gameObject.GetComponent<Grid>().CreatePlant(FirePref);
            }
            if (other.gameObject.CompareTag("Block") && other.gameObject.GetComponent<TNT>() != null)
            {
                other.gameObject.GetComponent<TNT>().Ingnite();
                // Here the offset is clamped to length 1 and scaled by 3, so TNT 0.5 units away
                // moves at 1.5, and TNT 1 or more away moves at 3.
                other.gameObject.GetComponent<TNT>().body.velocity = Vector3.ClampMagnitude(other.gameObject.transform.position - transform.position, 1) * 3;
            }
        }

    }
}
