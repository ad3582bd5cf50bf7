/*
 * A dropped item. On start it moves to layer 14, loads its pickup sound, schedules its own removal
 * after 40 s and finds the player. While the inventory has room, each physics step pulls it toward
 * the player. Touching the player adds a copy of Iteminfo to SlotManager and removes the item.
 */
using UnityEngine;



[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(MeshCollider))]
public class Stuff : MonoBehaviour
{
    [HideInInspector] public AudioClip pickup;
    private Rigidbody rb;
    private Transform PlayerTransform;
    public enum Type
    {
        empty,
        Zombie_meat,
        boneMeal,
        bow,
        arrow,
        apple,
        bone,
        enderpearl,
        ash,
        iron_bar,
        silk,
        spider_eye,
        slimeball,
        iron_sword,
        final_sword,
        shovel,
        golden_sword,
        golden_axe,
        crossbow,
        gold_helmet,
        gold_armour,
        gold_legging,
        gold_shoes,
        gold_bar,
        gold_partical,
        ghast_tear,
        ignite_stone,
        TNT,
        leather,
        rawPorkChop,
        PorkChop,
        FireStick,
        stoneSword,
        coal,
        yaoshui_anti,
        yaoshui_power,
        empty_bottle
    }

    public ItemInformation Iteminfo;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.layer = 14;
        pickup = Resources.Load("Sound/pop") as AudioClip;
        // A non-kinematic Rigidbody can only use a MeshCollider that is convex.
        GetComponent<MeshCollider>().convex = true;
        Destroy(gameObject,40f);
        rb = GetComponent<Rigidbody>();
        PlayerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    private void FixedUpdate()
    {
        ItemAbsorb();

    }

    private void ItemAbsorb()
    {
        if (!SlotManager.instance.ItemFull)
        {
            // The pull targets a point half a unit above the player's pivot.
            var center = new Vector3(PlayerTransform.position.x, PlayerTransform.position.y + 0.5f,
                PlayerTransform.position.z);
            var dir = transform.position-center;
            // Within 2.5 units, velocity is three times the offset toward that point. An item 2
            // units away moves at 6 units per second and slows as it closes in.
            if (dir.magnitude < 2.5f)
            {
                rb.velocity = -dir*3f;
            }

        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (!SlotManager.instance.ItemFull)
            {
                // Adds a shallow copy, so the inventory entry is a separate object from this
                // pickup's Iteminfo.
                SlotManager.instance.AddNewItem(Iteminfo.ShallowClone());
                SoundManager.Instance.audioSource.PlayOneShot(pickup);
                Destroy(gameObject);
            }
        }
    }
}
