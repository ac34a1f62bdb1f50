/*
 * Plays short sound effects for interactions through one AudioSource that the object adds to
 * itself in Start, and copies an assigned slider's value into that source's volume every frame.
 * Each effect method sets source.clip and then plays the clip with PlayOneShot, so effects can
 * overlap. Other scripts here reach it with GameObject.Find("ClickSound").
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ClickSound : MonoBehaviour {
    public AudioClip framingitemclick;
    public AudioClip rock;
    public AudioClip pickupitem;
    public AudioClip wood;
    public AudioClip tree;
    public AudioClip waterfill;
    public AudioClip watering;
    public AudioClip grass;
    public AudioClip grasspick;
    public AudioClip plough;
    public AudioClip doorclip;
    public AudioClip click;
    public AudioClip sceneTransistion;

    public static ClickSound intance;

    public AudioClip close;
	public AudioClip open;
    public AudioClip hover;
    public AudioClip cropPickup;
    public AudioClip farmingGunSound;
    public AudioClip treeFallSound;
    public AudioClip drinkSound;
	public Slider mainSlider;


    

    /// <summary>
    /// Looked up with GetComponent on every access; it is null until Start adds the AudioSource, so
    /// calls made before then throw.
    /// </summary>
    AudioSource source
    {
        get
        {
            return GetComponent<AudioSource>();
        }
    }
    
	// Use this for initialization
	void Start () {
		
		gameObject.AddComponent<AudioSource>();
		source.clip = click;
		source.playOnAwake = false;
	}

	public void PlaySound()
	{
		// The only method that leaves source.clip unchanged.
		source.PlayOneShot(click);
	}
	public void Close()
	{
		source.clip = close;
		// PlayOneShot plays its argument directly; the clip assignment above only changes what a
		// later Play call would use.
		source.PlayOneShot (close);

	}
	public void Open()
	{
		source.clip = open;
		source.PlayOneShot (open);
		
	}

    public void Framingitem()
    {
        source.clip = framingitemclick;
        source.PlayOneShot(framingitemclick);

    }
    public void DoorOpen()
    {
        source.clip = doorclip;
        source.PlayOneShot(doorclip);
    }

    public void Watering()
    {
        source.clip = watering;
        source.PlayOneShot(watering);
    }

    public void Grassing()
    {
        source.clip = grass;
        source.PlayOneShot(grass);
    }

    public void GrassPick()
    {
        source.clip = grasspick;
        source.PlayOneShot(grasspick);
    }

    public void Plough()
    {
        source.clip = plough;
        source.PlayOneShot(plough);
    }

    public void Wood()
    {
        source.clip = wood;
        source.PlayOneShot(wood);
    }

    public void Rock()
    {
        source.clip = rock;
        source.PlayOneShot(rock);
    }

    public void Tree()
    {
        source.clip = tree;
        source.PlayOneShot(tree);
    }

    public void WaterFill()
    {
        source.clip = waterfill;
        source.PlayOneShot(waterfill);
    }

    public void PickUpItem()
    {
        source.clip = pickupitem;
        source.PlayOneShot(pickupitem);
    }

    public void hoverSound()
    {
        source.clip = hover;
        source.PlayOneShot(hover);
    }

    public void cropPickupSound()
    {
        source.clip = cropPickup;
        source.PlayOneShot(cropPickup);
    }

    public void farmGunSound()
    {
        source.clip = farmingGunSound;
        source.PlayOneShot(farmingGunSound);
    }

    public void sceneChange()
    {
        source.clip = sceneTransistion;
        source.PlayOneShot(sceneTransistion);
    }
    
    public void treeFall()
    {
        source.clip = treeFallSound;
        source.PlayOneShot(treeFallSound);
    }

    public void Drink()
    {
        source.clip = drinkSound;
        source.PlayOneShot(drinkSound);
    }
    // Update is called once per frame
    void Update ()
    {
		// The slider value is copied straight into volume, which Unity clamps to 0..1; with no
		// slider assigned this throws every frame.
		source.volume = mainSlider.value;
	}
}
