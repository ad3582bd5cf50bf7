/*
 * Runs the held item every frame. Update shows only the child of ItemGroup whose index equals
 * ItemID, then switches on ItemID to run that item's right-button action: sweeps, shots, lighting
 * fire, placing TNT, eating, drinking, or bare-hand punching and block hitting. One AttackTimer
 * stores the time of the last accepted action, and each cooldown compares it plus a per-item delay
 * against Time.time. Eating and drinking share EatTimer and EatTimer2, and afterwards EatValue
 * heals one point every 0.2 seconds while it counts down. Used durability and amounts are written
 * back to the selected slot's iteminfo.
 */
using UnityEngine;

public class Player_Item : MonoBehaviour
{
	/// <summary>
	/// Index of the held item, set through GetItem. Update activates only items[ItemID], so an ID
	/// with no matching child hides every item object.
	/// </summary>
	public int		ItemID;
	/// <summary>
	/// Assigned in Start, not Awake, so it stays null until this component's first Start has run.
	/// </summary>
	public static Player_Item Instance;
	[HideInInspector]
	public GameObject[] items;
	[HideInInspector]
	public Transform ItemGroup;
	

	/// <summary>
	/// Time.time of the last accepted action. With a 0.8 delay, an attack at 10.0 blocks a press at
	/// 10.5 and allows one at 10.9. Start sets it to the current time, so the first action also
	/// waits one cooldown.
	/// </summary>
	private float	AttackTimer;

	/// <summary>
	/// Counts seconds since the last chewing or drinking sound and replays the sound after 0.2
	/// seconds.
	/// </summary>
	private float EatTimer;
	/// <summary>
	/// Counts seconds of continuous holding. Past 1.4 seconds one item is consumed.
	/// </summary>
	private float EatTimer2;
    
	/// <summary>
	/// Grows only while EatValue is positive. Each time it passes 0.2 seconds, one health is added
	/// and it restarts.
	/// </summary>
	private float EatRecoverTimer;
	/// <summary>
	/// Seconds of healing left. Eating replaces this value instead of adding to it. For example,
	/// 2.4 gives about eleven or twelve ticks of 0.2 seconds, so about that many health points,
	/// depending on frame timing.
	/// </summary>
	private float EatValue;

	[HideInInspector]
	public GameObject _PlayerArrow;
	[HideInInspector]
	public Transform ShootPoint;
	[HideInInspector]
	public Slot[] slots;

	[HideInInspector]
	public Sweep targetsweep;
	
    private Animator _anim;
    private Transform playertransform;

	[HideInInspector]
	public bool HasNearMonster;

    GameObject CriticalHit;
    AudioClip[] Punchs;
    AudioClip Ignite_clip;
	AudioClip TNTsound;
	AudioClip[] EatSound;
	AudioClip DrinkSoound;
	/// <summary>
	/// Indexed by armor place 0 to 3 and never created here, so it needs at least four entries.
	/// </summary>
	public int[] ArmValue;
	[HideInInspector]
	public GameObject[] Armor;
    /// <summary>
    /// Resources.Load returns null for a path with no asset, and the as cast keeps that null. A
    /// wrong path only shows up when the clip or prefab is used.
    /// </summary>
    private void GotResources()
    {
        Punchs = new AudioClip[6];
		EatSound = new AudioClip[3];
        Punchs[0] = Resources.Load("Sound/MinecraftSound/mob/player/attack/strong1") as AudioClip;
        Punchs[1] = Resources.Load("Sound/MinecraftSound/mob/player/attack/strong2") as AudioClip;
        Punchs[2] = Resources.Load("Sound/MinecraftSound/mob/player/attack/strong3") as AudioClip;
        Punchs[3] = Resources.Load("Sound/MinecraftSound/mob/player/attack/strong4") as AudioClip;
        Punchs[4] = Resources.Load("Sound/MinecraftSound/mob/player/attack/strong5") as AudioClip;
        Punchs[5] = Resources.Load("Sound/MinecraftSound/mob/player/attack/strong6") as AudioClip;
		TNTsound = Resources.Load("Sound/MinecraftSound/dig/grass2") as AudioClip;
        _Fire = Resources.Load("Fire 1") as GameObject;
		TntObj = Resources.Load("TNT") as GameObject;
        Ignite_clip = Resources.Load("Sound/MinecraftSound/fire/ignite") as AudioClip;
		EatSound[0] = Resources.Load("Sound/Player/eat1") as AudioClip;
		EatSound[1] = Resources.Load("Sound/Player/eat2") as AudioClip;
		EatSound[2] = Resources.Load("Sound/Player/eat3") as AudioClip;
		DrinkSoound = Resources.Load("Sound/Player/drink") as AudioClip;
	}
    private void Awake()
    {
        GotResources();
        _anim = GetComponent<Animator>();
		// Update sums GoldCount[0..3] every frame, so the array must exist before the first
		// Update. Any inspector value is replaced here.
		GoldCount = new int[4];
	}
	/// <summary>
	/// Place 1 puts mat1 on three pieces and mat2 on the fourth, place 2 uses only mat2, and places
	/// 0 and 3 use only mat1. Any other place only writes ArmValue.
	/// </summary>
	public void PutOnArmor(int place , int Value , Material mat1 , Material mat2)
	{
		ArmValue[place] = Value;
		if(place == 0)
        {
			Armor[0].SetActive(true);
			Armor[0].gameObject.GetComponent<MeshRenderer>().material = mat1;
		}
		if(place == 1)
        {
			Armor[1].SetActive(true);
			Armor[2].SetActive(true);
			Armor[3].SetActive(true);
			Armor[4].SetActive(true);
			Armor[1].gameObject.GetComponent<MeshRenderer>().material = mat1;
			Armor[2].gameObject.GetComponent<MeshRenderer>().material = mat1;
			Armor[3].gameObject.GetComponent<MeshRenderer>().material = mat1;
			Armor[4].gameObject.GetComponent<MeshRenderer>().material = mat2;
		}
		if(place == 2)
        {
			Armor[5].SetActive(true);
			Armor[6].SetActive(true);
			Armor[5].gameObject.GetComponent<MeshRenderer>().material = mat2;
			Armor[6].gameObject.GetComponent<MeshRenderer>().material = mat2;
		}
		if(place == 3)
        {
			Armor[7].SetActive(true);
			Armor[8].SetActive(true);
			Armor[7].gameObject.GetComponent<MeshRenderer>().material = mat1;
			Armor[8].gameObject.GetComponent<MeshRenderer>().material = mat1;
		}
	}
	/// <summary>
	/// Hides the same groups that PutOnArmor shows and zeroes the value, but leaves their materials
	/// as they were.
	/// </summary>
	public void ClenArmor(int place)
	{
		ArmValue[place] = 0;
		if(place == 0)
		{
			Armor[0].SetActive(false);
		}
		if(place == 1)
		{
			Armor[1].SetActive(false);
			Armor[2].SetActive(false);
			Armor[3].SetActive(false);
			Armor[4].SetActive(false);
		}
		if(place == 2)
        {
			Armor[5].SetActive(false);
			Armor[6].SetActive(false);
		}
		if(place == 3)
        {
			Armor[7].SetActive(false);
			Armor[8].SetActive(false);
		}
	}
	// Start is called before the first frame update
	void Start ()
	{
        CriticalHit = Resources.Load("HitPartical") as GameObject;
        AttackTimer = Time.time;    
		// Child order of ItemGroup defines the item IDs, so reordering children changes which
		// object each ItemID shows. ItemGroup must be assigned before Start.
		items = new GameObject[ItemGroup.transform.childCount];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = ItemGroup.transform.GetChild(i).gameObject;
		}
		Instance = this;
        // Shoott uses this transform's forward to aim arrows.
        playertransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

	

    // Update is called once per frame
	void Update ()
	{
		// Counting down before the check means healing stops in the same frame the value reaches
		// zero.
		if (EatValue > 0)
			EatValue -= Time.deltaTime;
		if (EatValue > 0)
		{
			EatRecoverTimer += Time.deltaTime;
			if (EatRecoverTimer > 0.2f)
			{
				Player_Steve.Instance.AddHealth(1);
				EatRecoverTimer = 0;
			}
		}
		//IsGoldArm Judge
		if(GoldCount[0] + GoldCount[1] + GoldCount[2] + GoldCount[3] > 0)
        {
			IsGoldArm = true;
        }
		else
			IsGoldArm = false;
		for (int i = 0; i < items.Length; i++)
		{
			if (i == ItemID)
				items[i].SetActive(true);
			else
				items[i].SetActive(false);
		}

		switch (ItemID)
		{
			// Each melee case writes its damage into targetsweep just before Sweep is triggered.
			// The pairs of cooldown and damage are 0.8 and 6 for steel sword, 0.3 and 5 for steel
			// pickaxe, 0.2 and 13 for diamond sword, and 1.2 and 6 for gold sword. ChangeFace runs
			// on every held frame, even during cooldown.
			case 13://SteelSword
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 0.8f < Time.time)
                    {
						targetsweep.Damage = 6;
						AttackTimer = Time.time;
						Player_Steve.Instance.Sweep();
					}
					ChangeFace(3.0f);
				}
				break;
			case 16://SteelPickAxe
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 0.3f < Time.time)
					{
						targetsweep.Damage = 5;
						AttackTimer = Time.time;
						Player_Steve.Instance.Sweep();
					}
					ChangeFace(3.0f);
				}
				break;
			case 14://DiamondSword
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 0.2f < Time.time)
					{
						targetsweep.Damage = 13;
						AttackTimer = Time.time;
						Player_Steve.Instance.Sweep();
					}
					ChangeFace(3.0f);
				}
				break;
			case 32://GoldSword
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 1.2f < Time.time)
					{
						targetsweep.Damage = 6;
						AttackTimer = Time.time;
						Player_Steve.Instance.Sweep();
					}
					ChangeFace(3.0f);
				}
				break;
			// With arrows available, Shoot is called every frame the button is held. In every
			// other frame, including idle holding, the shooting state is cleared and move speed is
			// set back to 5.5.
			case 3://Bow
				if (InputCenter.instance.MouseR && SlotManager.instance.HasArrow)
				{
					if (InputCenter.instance.IsPhoneControll)
						ChangeFace(30.0f);
					Player_Steve.Instance.Shoot();

				}
				else
				{
					Player_Steve.Instance._anim.SetBool("IsRShoot", false);
					Player_Steve.Instance.MoveSpeed = 5.5f;
					Player_Steve.Instance.IsShoot = false;
				}
				break;
			case 18://Crossbow
				if (InputCenter.instance.MouseR && SlotManager.instance.HasArrow)
				{

					if (InputCenter.instance.IsPhoneControll)
						ChangeFace(30.0f);
					Player_Steve.Instance.Shoot();

				}
				else
				{
					Player_Steve.Instance._anim.SetBool("IsRShoot", false);
					Player_Steve.Instance.MoveSpeed = 5.5f;
					Player_Steve.Instance.IsShoot = false;
				}
				break;
			case 26://Flint_and_Steel

				Ignite_Grid();

				break;

			case 27://TNT
				TNT();
				break;

			case 29://FoodChickenCooked
				EatFoodAndRecover(1.2f);
				break;

			case 30://FoodPorkCooked
				EatFoodAndRecover(2.4f);
				break;

			case 34://AntiPotion
				DrinkPotion(0);
				break;

			case 35://PowerPotion
				DrinkPotion(1);
				break;

			// Unlike the swords, AttackTimer is updated only when the ray hits. A miss lets the
			// next frame try again, replaying the wave and ChangeFace. Durability drops only on a
			// hit.
			case 17://GoldPickAxe
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 1.6f < Time.time)
					{
						Vector3 playerpos = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
						Ray PlayerRay = new Ray(playerpos, transform.forward);
						RaycastHit PlayerRayHit;
						Player_Steve.Instance.AttackTimer = 0.2f;
						_anim.SetBool("IsWave", true);
						ChangeFace(1.8f);
						// Casts 1.8 units forward from 0.3 above the player, limited to layer mask
						// 256.
						if (Physics.Raycast(PlayerRay, out PlayerRayHit, 1.8f,256))
						{
							// The loaded prefab's position is set first so that the instantiated
							// copy appears at the hit object.
							CriticalHit.transform.position = PlayerRayHit.collider.gameObject.transform.position;
							Instantiate(CriticalHit);
							SoundManager.Instance.audioSource.PlayOneShot(Punchs[Random.Range(0, Punchs.Length)]);
							slots[SelectSquare.Instance.SelectCount].iteminfo.ItemDurable -= 1;
							AttackTimer = Time.time;
							Enemy enemy1 = PlayerRayHit.collider.GetComponent<Enemy>();
							enemy1.Hurt(13 * Player_Steve.Instance.ATKMultiplier);
							MobHate(enemy1);
						}
					}
				}
				break;
			// Covers bare hands and every unlisted ID. Random.Range with ints excludes the upper
			// bound, so damage is 1 or 2 times ATKMultiplier.
			default:
				HighLightBlock();
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 0.8f < Time.time)
					{
						Vector3 playerpos = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
						Ray PlayerRay = new Ray(playerpos, transform.forward);
						RaycastHit PlayerRayHit;
						Player_Steve.Instance.AttackTimer = 0.2f;
						_anim.SetBool("IsWave", true);
						ChangeFace(1.8f);
						if (Physics.Raycast(PlayerRay, out PlayerRayHit, 1.8f,256))
						{
							SoundManager.Instance.audioSource.PlayOneShot(Punchs[Random.Range(0, Punchs.Length)]);
							AttackTimer = Time.time;
							Enemy enemy1 = PlayerRayHit.collider.GetComponent<Enemy>();
							enemy1.Hurt(((Random.Range(1, 3)) * Player_Steve.Instance.ATKMultiplier));
							MobHate(enemy1);
						}
					}
				}
				break;
		}
	}

	void EatFoodAndRecover(float RecoverValue)
    {
		// Eating only happens below 20 health. Releasing the button resets both timers, so a
		// partly eaten item is not consumed.
		if (InputCenter.instance.MouseR && Player_Steve.Instance.Health < 20)
		{
			Player_Steve.Instance.AttackTimer = 0.2f;
			_anim.SetBool("IsWave", true);
			EatTimer += Time.deltaTime;
			EatTimer2 += Time.deltaTime;
			if (EatTimer > 0.2f)
			{
				EatTimer = 0;
				SoundManager.Instance.audioSource.PlayOneShot(EatSound[Random.Range(0,EatSound.Length)]);
			}
			
				
			if (EatTimer2 > 1.4f)
			{
				EatValue = RecoverValue;
				EatTimer2 = 0;
				EatTimer = 0;
				slots[SelectSquare.Instance.SelectCount].iteminfo.ItemAmount -= 1;
				// Loaded from Resources at the moment of finishing, unlike the sounds preloaded in
				// GotResources.
				SoundManager.Instance.audioSource.PlayOneShot((Resources.Load("Sound/Player/EatFull") as AudioClip));
			}
				
		}
		else
		{
			EatTimer = 0;
			EatTimer2 = 0;
		}
	}
	/// <summary>
	/// Uses the same timing as eating but has no health condition. ID 0 and 1 pick the effect, and
	/// any other ID consumes the item with no effect.
	/// </summary>
	void DrinkPotion(int ID)
    {
		if(InputCenter.instance.MouseR)
        {
			Player_Steve.Instance.AttackTimer = 0.2f;
			_anim.SetBool("IsWave", true);
			EatTimer += Time.deltaTime;
			EatTimer2 += Time.deltaTime;
			if (EatTimer > 0.2f)
			{
				EatTimer = 0;
				SoundManager.Instance.audioSource.PlayOneShot(DrinkSoound);
			}
			if (EatTimer2 > 1.4f)
			{
				EatTimer2 = 0;
				EatTimer = 0;
				slots[SelectSquare.Instance.SelectCount].iteminfo.ItemAmount -= 1;
				switch(ID)
                {
					case 0:
						Player_Steve.Instance.AntiPotion();
						break;
					case 1:
						Player_Steve.Instance.PowerPotion();
						break;
				}
			}
		}
		else
		{
			EatTimer = 0;
			EatTimer2 = 0;
		}

	}
	public void MobHate(Enemy enmey)
    {
		if (enmey.IsZombiePig)
			LevelManager.instance.PlayerHate();
		if (enmey.IsPigLin)
			LevelManager.instance.PigLinHate();
	}

	/// <summary>
	/// Casts 10 units straight down from 4 above and 1.3 ahead, so it hits the first collider in
	/// mask 1024 between about y+4 and y-6. Damage goes through the Plants component, 2 per hit
	/// every 0.3 seconds.
	/// </summary>
	void HighLightBlock()
	{
		Vector3 PlayerPos = new Vector3(transform.position.x, transform.position.y + 4, transform.position.z) + 1.3f * transform.forward;
		Ray PlayerRay = new Ray(PlayerPos, new Vector3(0, -1, 0));
		RaycastHit PlayerRayHit;
		if (Physics.Raycast(PlayerRay, out PlayerRayHit, 10.0f,1024))
		{
			if (PlayerRayHit.collider.CompareTag("Block"))
			{
				PlayerRayHit.collider.GetComponent<Block>().HighLight();
				if (InputCenter.instance.MouseR)
				{
					// The wave animation starts on every held frame, even when the cooldown
					// rejects the hit.
					_anim.SetBool("IsWave", true);
					if (AttackTimer + 0.3f < Time.time)
					{
						AttackTimer = Time.time;
						Player_Steve.Instance.AttackTimer = 0.2f;
						PlayerRayHit.collider.GetComponent<Plants>().Hurt(2);
					}
				}
			}
		}
		

	}
    GameObject _Fire;
    GameObject TntObj;
	public bool IsGoldArm;
	public int[] GoldCount;
	/// <summary>
	/// Targets the grid cell 1.8 ahead by casting down in mask 128. An empty cell gets fire with a
	/// one-second cooldown. An occupied cell holding a TNT component tagged Block is ignited with a
	/// 0.5-second cooldown.
	/// </summary>
	void Ignite_Grid()
    {
        Vector3 PlayerPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z) + 1.8f * transform.forward;
        Ray PlayerRay = new Ray(PlayerPos, new Vector3(0, -1, 0));
        RaycastHit PlayerRayHit;
        if (Physics.Raycast(PlayerRay, out PlayerRayHit, 10.0f, 128))
        {
            Grid grid = PlayerRayHit.collider.GetComponent<Grid>();
            grid.OnHighlighted();
            if(!grid.HasPlant)
            {
                if (InputCenter.instance.MouseR)
                {
                    if (AttackTimer + 1 < Time.time)
                    {
                        AttackTimer = Time.time;
                        Player_Steve.Instance.AttackTimer = 0.2f;
                        _anim.SetBool("IsWave", true);
                        SoundManager.Instance.audioSource.PlayOneShot(Ignite_clip);
						// Fire sits 0.5 above the hit object's height at the grid cell's x and z.
						_Fire.transform.position = new Vector3(grid.transform.position.x, PlayerRayHit.transform.position.y + 0.5f, grid.transform.position.z);
						SubDurable();
						Instantiate(_Fire);
                    }
                }
            }else if(grid.target.GetComponent<TNT>() != null)
            {
				if(grid.target.CompareTag("Block"))
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 0.5f < Time.time)
					{
						AttackTimer = Time.time;
						Player_Steve.Instance.AttackTimer = 0.2f;
						_anim.SetBool("IsWave", true);
						grid.target.GetComponent<TNT>().Ingnite();
						SoundManager.Instance.audioSource.PlayOneShot(Ignite_clip);
						SubDurable();
					}
				}
			}
        }
		
    }
	/// <summary>
	/// Uses the same targeting as Ignite_Grid but acts only on empty cells. The spawned TNT starts
	/// at height 5 above the cell, and this reduces the amount, not durability.
	/// </summary>
	void TNT()
    {
		Vector3 PlayerPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z) + 1.8f * transform.forward;
		Ray PlayerRay = new Ray(PlayerPos, new Vector3(0, -1, 0));
		RaycastHit PlayerRayHit;
		if (Physics.Raycast(PlayerRay, out PlayerRayHit, 10.0f, 128))
		{
			Grid grid = PlayerRayHit.collider.GetComponent<Grid>();
			grid.OnHighlighted();
			if(!grid.HasPlant)
            {
				if (InputCenter.instance.MouseR)
				{
					if (AttackTimer + 1 < Time.time)
					{
						AttackTimer = Time.time;
						Player_Steve.Instance.AttackTimer = 0.2f;
						_anim.SetBool("IsWave", true);
						SoundManager.Instance.audioSource.PlayOneShot(TNTsound);
						TntObj.transform.position = new Vector3(grid.transform.position.x, 5, grid.transform.position.z);
                        SubAount();//	minus TNT
						Instantiate(TntObj);
					}
				}
			}
		}
	}
	/// <summary>
	/// At a distance exactly equal to dis, HasNearMonster becomes true but the facing is not
	/// changed, because neither comparison is strict on that side.
	/// </summary>
	void ChangeFace(float dis)
	{
		GameObject closestEnemy = FindClosestEnemy();
		if (closestEnemy == null)
		{
			HasNearMonster = false;
			return;
		}
		Vector3 toEnemy = closestEnemy.GetComponent<Transform>().position -transform.position;
		if (toEnemy.magnitude > dis)
		{
			HasNearMonster = false;
			
		}
		else
		{
			HasNearMonster = true;
		}
		if(toEnemy.magnitude < dis)
			Player_Steve.Instance.faceDir = toEnemy;
	}
	/// <summary>
	/// Compares squared distances, which keeps the same order as real distances without square
	/// roots. It scans all Enemy-tagged objects on each call, and ChangeFace calls it on every held
	/// frame. With no tagged object, FindWithTag gives null and the loop leaves it, so null is
	/// returned.
	/// </summary>
	public GameObject FindClosestEnemy()
	{
		GameObject closest = GameObject.FindWithTag("Enemy");
		if(GameObject.FindGameObjectsWithTag("Enemy") != null)
        {
			GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
            float distance = Mathf.Infinity;
            Vector3 position = transform.position;
            foreach(GameObject go in gos)
            {
                Vector3 diff = go.transform.position - position;
                float curDistance = diff.sqrMagnitude;
                if(curDistance < distance)
                {
                    closest = go;
                    distance = curDistance;
                }
            }
        }
        return closest;
	}
	/// <summary>
	/// Each shot costs one durability from the held item and one arrow from SlotManager's
	/// targetArrow slot.
	/// </summary>
	public void Shoott()
    {
		_PlayerArrow.transform.position = ShootPoint.position;
		_PlayerArrow.transform.forward = playertransform.forward;
		Instantiate(_PlayerArrow);
		slots[SelectSquare.Instance.SelectCount].iteminfo.ItemDurable -= 1;
		SlotManager.instance.targetArrow.iteminfo.ItemAmount -= 1;
	}
	public void GetItem(int ID)
	{
		ItemID = ID;
	}
	/// <summary>
	/// Only clears the wave flag, which the actions above set.
	/// </summary>
	public void CleanWaveAni()
	{
		_anim.SetBool("IsWave", false);
	}

    /// <summary>
    /// Changes durability on the currently selected slot, so the selection must not change between
    /// the action and this call.
    /// </summary>
    void SubDurable()
    {
		slots[SelectSquare.Instance.SelectCount].iteminfo.ItemDurable--;
	}
	/// <summary>
	/// Reduces the selected slot's amount by one. TNT uses it for each placement.
	/// </summary>
	void SubAount()
    {
		slots[SelectSquare.Instance.SelectCount].iteminfo.ItemAmount--;
	}
}
