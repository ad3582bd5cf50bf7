/*
 * Turns on every object in OBJs once, after time seconds have built up. IsSet then stops the
 * counting.
 */
using UnityEngine;

public class WhichTimeSetTrue : MonoBehaviour
{
    public float time = 0;
    private float timer = 0;
   
    private bool IsSet;
    public GameObject[] OBJs;
    private void Update()
    {
        if (!IsSet)
        {
            // Counts with scaled deltaTime, so a timeScale of 0 holds the countdown.
            timer += Time.deltaTime;
            if(timer > time)
            {
                IsSet = true;
                for(int i = 0; i < OBJs.Length; i++)
                {
                    OBJs[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
