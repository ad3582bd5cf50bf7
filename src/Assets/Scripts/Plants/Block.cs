/*
 * Shows crack stages for a block plant and flashes it bright for 0.1 seconds after each HighLight
 * call.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    Plants plant;
    int MaxHealth;
    GameObject Break;
    GameObject Bbreak;

    BlockBreak blockbreak;
    MeshRenderer render;

    float Timer;


    void Start()
    {
        // Starting Timer at the current time gives a flash during the first 0.1 seconds.
        Timer = Time.time;
        render = GetComponent<MeshRenderer>();
        Break = Resources.Load("BlockBreak") as GameObject;

        plant = GetComponent<Plants>();
        MaxHealth = plant.Health;
        Bbreak = Instantiate(Break, transform);
        Bbreak.transform.localPosition = Vector3.zero;
        blockbreak = Bbreak.GetComponent<BlockBreak>();
    }

    void Update()
    {
        // Crack stage from health lost: with MaxHealth 100 and Health 65, 35 / 100 * 10 = 3.5,
        // which is cut to 3.
        blockbreak.Now = (int)((float)(MaxHealth - plant.Health) / (float)MaxHealth * 10);
      
        if (Timer+0.1f<Time.time)
        {
            render.material.color=new Color(1,1,1);
        }
        else
        {
            render.material.color=new Color(1.3f,1.3f,1.3f);
        }
    }

    public void HighLight()
    {
        Timer = Time.time;
    }
}
