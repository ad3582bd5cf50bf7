/*
 * Every frame copies the sprite at index Now onto every listed renderer, so changing Now swaps
 * them all together.
 */
using UnityEngine;

public class BlockBreak : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer[] spriteRenderers;
    public int Now;
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sprite = sprites[Now];
        }
    }
}
