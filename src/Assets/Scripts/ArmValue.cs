/*
 * Picks one armor-point icon per frame from the player's ArmValue: icon n covers points 2n+1 and
 * 2n+2. With heart H2, 6 or more shows Full, 5 shows Half and 4 or less shows Empty, while zero
 * points shows Null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmValue : MonoBehaviour
{
	[HideInInspector] public Image thisimage;
	public Heart heart;
	public enum Heart
	{
		H0 = 0,
		H1 = 1,
		H2 = 2,
		H3 = 3,
		H4 = 4,
		H5 = 5,
		H6 = 6,
		H7 = 7,
		H8 = 8,
		H9 = 9
	}

	public Sprite Full;
	public Sprite Half;
	public Sprite Empty;
	public Sprite Null;
	private void Start()
	{
		thisimage = GetComponent<Image>();
	}
	void Update()
	{
		if(Player_Steve.Instance.ArmValue>=2*((int)heart+1))
		{
			thisimage.sprite = Full;
		}
		if(Player_Steve.Instance.ArmValue == 2*((int)heart+1)-1)
		{
			thisimage.sprite = Half;
		}
		if(Player_Steve.Instance.ArmValue <= 2*((int)heart+1)-2)
		{
			thisimage.sprite = Empty;
		}
		if (Player_Steve.Instance.ArmValue == 0)
		{
			thisimage.sprite = Null;
		}
	}
}
