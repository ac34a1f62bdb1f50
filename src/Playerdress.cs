/*
 * Dresses the player's four outfit slots (hair, body, boot, pant) in the Farmer, Space, WhiteSpace
 * or Dog set by giving each slot's Animator a controller and its UI2DSprite the matching preview
 * sprite. The chosen look is kept in PlayerPrefs under "Clickvalue", and each slot also has its
 * own key that must equal the slot's name ("head", "Shirt", "Pant", "Boot") for that slot to be
 * dressed. OnClick and updateSuit store this object's value as the look and apply it. UpdateClick
 * switches every slot back on and reapplies the stored look. Update reapplies the stored look
 * every frame.
 */
using UnityEngine;

public class Playerdress : MonoBehaviour
{
	/// <summary>
	/// Look index written to "Clickvalue" by OnClick and updateSuit. Values 0–3 pick a set and 4
	/// blanks every slot. Update handles 5 on its own, and any other value is stored but dresses
	/// nothing.
	/// </summary>
	public int value;

	[Header("SimpleCharter")]
	public GameObject Hair;
	public GameObject Body;
	public GameObject Boot;
	public GameObject Pant;

	/// <summary>
	/// Controller put on all four animators when the look is 4, leaving the slots without their
	/// set's animation.
	/// </summary>
	[Header("Empty Controller")]
	public RuntimeAnimatorController empty;

	/// <summary>
	/// Sprite shown in all four preview slots when the look is 4.
	/// </summary>
	[Header("Empty Image")]
	public Sprite emptyimage;

	/// <summary>
	/// Animators that receive the chosen set's controller. Every branch below updates an animator
	/// together with its matching UI2DSprite, so animation and preview always come from the same
	/// set.
	/// </summary>
	[Header("Player Animator")]
	public Animator Hair_controller;
	public Animator Body_controller;
	public Animator Boot_controller;
	public Animator Pant_controller;

	/// <summary>
	/// Controllers for look 0. Update also puts these on every slot for look 5, whatever the slot
	/// keys hold.
	/// </summary>
	[Header("FarmerCollider")]
	public RuntimeAnimatorController Collider_hair;
	public RuntimeAnimatorController Collider_body;
	public RuntimeAnimatorController Collider_boot;
	public RuntimeAnimatorController Collider_pant;

	/// <summary>
	/// Controllers for look 1.
	/// </summary>
	[Header("SpaceCollider")]
	public RuntimeAnimatorController Collider_Space_hair;
	public RuntimeAnimatorController Collider_Space_body;
	public RuntimeAnimatorController Collider_Space_boot;
	public RuntimeAnimatorController Collider_Space_pant;

	/// <summary>
	/// Controllers for look 2.
	/// </summary>
	[Header("WhiteSpaceCollider")]
	public RuntimeAnimatorController Collider_White_Space_hair;
	public RuntimeAnimatorController Collider_White_Space_body;
	public RuntimeAnimatorController Collider_White_Space_boot;
	public RuntimeAnimatorController Collider_White_Space_pant;

	/// <summary>
	/// Controllers for look 3.
	/// </summary>
	[Header("DogCollider")]
	public RuntimeAnimatorController Collider_Dog_hair;
	public RuntimeAnimatorController Collider_Dog_body;
	public RuntimeAnimatorController Collider_Dog_boot;
	public RuntimeAnimatorController Collider_Dog_pant;

	/// <summary>
	/// Preview sprites, one per slot, each set alongside its slot's animator.
	/// </summary>
	[Header("ChangesSprite")]
	public UI2DSprite Hair_sp;
	public UI2DSprite Body_sp;
	public UI2DSprite Boot_sp;
	public UI2DSprite Pant_sp;

	/// <summary>
	/// Sprites paired with the FarmerCollider controllers, used for looks 0 and 5.
	/// </summary>
	[Header("FarmerSprite")]
	public Sprite hair;
	public Sprite body;
	public Sprite boot;
	public Sprite pant;

	/// <summary>
	/// Sprites paired with the SpaceCollider controllers, used for look 1.
	/// </summary>
	[Header("SpaceSprite")]
	public Sprite Space_hair;
	public Sprite Space_body;
	public Sprite Space_boot;
	public Sprite Space_pant;

	/// <summary>
	/// Sprites paired with the WhiteSpaceCollider controllers, used for look 2.
	/// </summary>
	[Header("WhiteSpaceSprite")]
	public Sprite White_Space_hair;
	public Sprite White_Space_body;
	public Sprite White_Space_boot;
	public Sprite White_Space_pant;

	/// <summary>
	/// Sprites paired with the DogCollider controllers, used for look 3.
	/// </summary>
	[Header("DogSprite")]
	public Sprite Dog_hair;
	public Sprite Dog_body;
	public Sprite Dog_boot;
	public Sprite Dog_pant;

	// Use this for initialization
	void Start()
	{

	}
	/// <summary>
	/// Takes the same steps as updateSuit. Because it is private, it is reached as a Unity message
	/// rather than by a direct call from other classes.
	/// </summary>
	void OnClick()
	{
		// The look is written first and then read back, so the branches below see exactly value.
		// For example, value 2 stores 2 and only the WhiteSpace branch runs.
		PlayerPrefs.SetInt("Clickvalue", value);
		if (PlayerPrefs.GetInt("Clickvalue") == 4)
		{
			// Look 4 writes "remove" to all four slot keys. After that, looks 0–3 chosen here, in
			// updateSuit or in Update leave every slot blank until UpdateClick writes the slot
			// names back.
			PlayerPrefs.SetString("head", "remove");
			PlayerPrefs.SetString("Shirt", "remove");
			PlayerPrefs.SetString("Pant", "remove");
			PlayerPrefs.SetString("Boot", "remove");
			Hair_controller.runtimeAnimatorController = empty;
			Body_controller.runtimeAnimatorController = empty;
			Boot_controller.runtimeAnimatorController = empty;
			Pant_controller.runtimeAnimatorController = empty;
			Hair_sp.sprite2D = emptyimage;
			Body_sp.sprite2D = emptyimage;
			Pant_sp.sprite2D = emptyimage;
			Boot_sp.sprite2D = emptyimage;
		}
		// The looks are tested as separate ifs, not else-ifs. Since the stored look is one number,
		// at most one of them runs.
		if (PlayerPrefs.GetInt("Clickvalue") == 0)
		{
			// A slot is dressed only if its key still holds its own name. For example, after look
			// 4 has set "head" to "remove", choosing look 0 leaves the hair animator on the empty
			// controller.
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_hair;
				Hair_sp.sprite2D = hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_body;
				Body_sp.sprite2D = body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_pant;
				Pant_sp.sprite2D = pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_boot;
				Boot_sp.sprite2D = boot;
			}
		}
		// Space set, with the same per-slot key checks as look 0.
		if (PlayerPrefs.GetInt("Clickvalue") == 1)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Space_hair;
				Hair_sp.sprite2D = Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Space_body;
				Body_sp.sprite2D = Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Space_pant;
				Pant_sp.sprite2D = Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Space_boot;
				Boot_sp.sprite2D = Space_boot;
			}
		}
		// WhiteSpace set, with the same per-slot key checks.
		if (PlayerPrefs.GetInt("Clickvalue") == 2)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_White_Space_hair;
				Hair_sp.sprite2D = White_Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_White_Space_body;
				Body_sp.sprite2D = White_Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_White_Space_pant;
				Pant_sp.sprite2D = White_Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_White_Space_boot;
				Boot_sp.sprite2D = White_Space_boot;
			}
		}
		// Dog set, with the same per-slot key checks.
		if (PlayerPrefs.GetInt("Clickvalue") == 3)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Dog_hair;
				Hair_sp.sprite2D = Dog_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Dog_body;
				Body_sp.sprite2D = Dog_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Dog_pant;
				Pant_sp.sprite2D = Dog_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Dog_boot;
				Boot_sp.sprite2D = Dog_boot;
			}
		}
	}						
	/// <summary>
	/// Switches all four slots back on by writing each key's own name, then applies the look
	/// already stored in "Clickvalue" without changing it. It is the only method here that undoes
	/// look 4's "remove" markers. If the stored look is still 4, it writes "remove" again straight
	/// away.
	/// </summary>
	public void  UpdateClick()
	{
		// The slot keys must be written before the branches below test them. Otherwise the slots
		// would be dressed by the old keys.
		PlayerPrefs.SetString("head", "head");
		PlayerPrefs.SetString("Shirt", "Shirt");
		PlayerPrefs.SetString("Pant", "Pant");
		PlayerPrefs.SetString("Boot", "Boot");



		// If no "Clickvalue" has been stored, GetInt returns 0, so the Farmer set is applied.
		if (PlayerPrefs.GetInt("Clickvalue") == 4)
		{
			PlayerPrefs.SetString("head", "remove");
			PlayerPrefs.SetString("Shirt", "remove");
			PlayerPrefs.SetString("Pant", "remove");
			PlayerPrefs.SetString("Boot", "remove");
			Hair_controller.runtimeAnimatorController = empty;
			Body_controller.runtimeAnimatorController = empty;
			Boot_controller.runtimeAnimatorController = empty;
			Pant_controller.runtimeAnimatorController = empty;
			Hair_sp.sprite2D = emptyimage;
			Body_sp.sprite2D = emptyimage;
			Pant_sp.sprite2D = emptyimage;
			Boot_sp.sprite2D = emptyimage;
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 0)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_hair;
				Hair_sp.sprite2D = hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_body;
				Body_sp.sprite2D = body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_pant;
				Pant_sp.sprite2D = pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_boot;
				Boot_sp.sprite2D = boot;
			}
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 1)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Space_hair;
				Hair_sp.sprite2D = Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Space_body;
				Body_sp.sprite2D = Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Space_pant;
				Pant_sp.sprite2D = Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Space_boot;
				Boot_sp.sprite2D = Space_boot;
			}
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 2)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_White_Space_hair;
				Hair_sp.sprite2D = White_Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_White_Space_body;
				Body_sp.sprite2D = White_Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_White_Space_pant;
				Pant_sp.sprite2D = White_Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_White_Space_boot;
				Boot_sp.sprite2D = White_Space_boot;
			}
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 3)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Dog_hair;
				Hair_sp.sprite2D = Dog_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Dog_body;
				Body_sp.sprite2D = Dog_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Dog_pant;
				Pant_sp.sprite2D = Dog_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Dog_boot;
				Boot_sp.sprite2D = Dog_boot;
			}
		}
	}
	/// <summary>
	/// Public version of OnClick with the same steps, so other components can set this object's
	/// value as the look and dress the slots in one call.
	/// </summary>
	public void updateSuit()
    {
		// "Clickvalue" is a single PlayerPrefs key. Every Playerdress reads it in Update, so this
		// choice drives all of them from the next frame on.
		PlayerPrefs.SetInt("Clickvalue", value);
		if (PlayerPrefs.GetInt("Clickvalue") == 4)
		{
			PlayerPrefs.SetString("head", "remove");
			PlayerPrefs.SetString("Shirt", "remove");
			PlayerPrefs.SetString("Pant", "remove");
			PlayerPrefs.SetString("Boot", "remove");
			Hair_controller.runtimeAnimatorController = empty;
			Body_controller.runtimeAnimatorController = empty;
			Boot_controller.runtimeAnimatorController = empty;
			Pant_controller.runtimeAnimatorController = empty;
			Hair_sp.sprite2D = emptyimage;
			Body_sp.sprite2D = emptyimage;
			Pant_sp.sprite2D = emptyimage;
			Boot_sp.sprite2D = emptyimage;
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 0)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_hair;
				Hair_sp.sprite2D = hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_body;
				Body_sp.sprite2D = body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_pant;
				Pant_sp.sprite2D = pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_boot;
				Boot_sp.sprite2D = boot;
			}
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 1)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Space_hair;
				Hair_sp.sprite2D = Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Space_body;
				Body_sp.sprite2D = Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Space_pant;
				Pant_sp.sprite2D = Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Space_boot;
				Boot_sp.sprite2D = Space_boot;
			}
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 2)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_White_Space_hair;
				Hair_sp.sprite2D = White_Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_White_Space_body;
				Body_sp.sprite2D = White_Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_White_Space_pant;
				Pant_sp.sprite2D = White_Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_White_Space_boot;
				Boot_sp.sprite2D = White_Space_boot;
			}
		}
		if (PlayerPrefs.GetInt("Clickvalue") == 3)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Dog_hair;
				Hair_sp.sprite2D = Dog_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Dog_body;
				Body_sp.sprite2D = Dog_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Dog_pant;
				Pant_sp.sprite2D = Dog_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Dog_boot;
				Boot_sp.sprite2D = Dog_boot;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Look 5 dresses all four slots in the Farmer set and ignores the slot keys, unlike look
		// 0, which respects them. Look 4 has no branch here, so the blank slots set when it was
		// chosen stay as they are.
		if (PlayerPrefs.GetInt("Clickvalue") == 5)
		{
			Hair_controller.runtimeAnimatorController = Collider_hair;
			Hair_sp.sprite2D = hair;
			Body_controller.runtimeAnimatorController = Collider_body;
			Body_sp.sprite2D = body;
			Pant_controller.runtimeAnimatorController = Collider_pant;
			Pant_sp.sprite2D = pant;
			Boot_controller.runtimeAnimatorController = Collider_boot;
			Boot_sp.sprite2D = boot;
		}
		// Looks 0–3 repeat the per-slot dressing every frame. A slot whose key is set back to its
		// own name is dressed on the next frame without a click. Any other change to these
		// animators or sprites is overwritten.
		if (PlayerPrefs.GetInt("Clickvalue") == 0)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_hair;
				Hair_sp.sprite2D = hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_body;
				Body_sp.sprite2D = body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_pant;
				Pant_sp.sprite2D = pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_boot;
				Boot_sp.sprite2D = boot;
			}
		}
		// Space set, reapplied each frame for slots whose key holds their name.
		if (PlayerPrefs.GetInt("Clickvalue") == 1)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Space_hair;
				Hair_sp.sprite2D = Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Space_body;
				Body_sp.sprite2D = Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Space_pant;
				Pant_sp.sprite2D = Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Space_boot;
				Boot_sp.sprite2D = Space_boot;
			}
		}
		// WhiteSpace set, reapplied each frame under the same key checks.
		if (PlayerPrefs.GetInt("Clickvalue") == 2)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_White_Space_hair;
				Hair_sp.sprite2D = White_Space_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_White_Space_body;
				Body_sp.sprite2D = White_Space_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_White_Space_pant;
				Pant_sp.sprite2D = White_Space_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_White_Space_boot;
				Boot_sp.sprite2D = White_Space_boot;
			}
		}
		// Dog set, reapplied each frame under the same key checks.
		if (PlayerPrefs.GetInt("Clickvalue") == 3)
		{
			if (PlayerPrefs.GetString("head").Equals("head"))
			{
				Hair_controller.runtimeAnimatorController = Collider_Dog_hair;
				Hair_sp.sprite2D = Dog_hair;
			}
			if (PlayerPrefs.GetString("Shirt").Equals("Shirt"))
			{
				Body_controller.runtimeAnimatorController = Collider_Dog_body;
				Body_sp.sprite2D = Dog_body;
			}
			if (PlayerPrefs.GetString("Pant").Equals("Pant"))
			{
				Pant_controller.runtimeAnimatorController = Collider_Dog_pant;
				Pant_sp.sprite2D = Dog_pant;
			}
			if (PlayerPrefs.GetString("Boot").Equals("Boot"))
			{
				Boot_controller.runtimeAnimatorController = Collider_Dog_boot;
				Boot_sp.sprite2D = Dog_boot;
			}
		}
	}
}
