using UnityEngine;

public class GB_Light : MonoBehaviour
{


    float timer;
    Collider collideer;
    // Start is called before the first frame update
    void Start()
    {
        collideer = GetComponent<Collider>();
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // The collider is on only from 0.05 s to 0.1 s of each 0.1 s cycle, so enemies staying in
        // the beam enter again every cycle.
        if (timer > 0.05f && timer < 0.1f)
        {
            //开碰撞
            collideer.enabled = true;
        }
        if (timer > 0.1f)
        {
            //归零计时器，关碰撞
            timer = 0;
            collideer.enabled = false;

        }
    }
    public void Destroy()
    {
        //销毁函数，给动画用的
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Enemy"))
        {
            // Deals 7 damage per entry. An Enemy-tagged object must carry Enemy.
            other.gameObject.GetComponent<Enemy>().Hurt(7);
        }
    }
}
