/*
 * Sends a ship across the screen at random intervals. Start seeds the random generator and
 * schedules initShipAnim after a delay between minMoveTime and maxMoveTime. Each call picks a side
 * and a sprite, places the ship just off-screen and plays the matching animation. It then
 * schedules itself again, so the loop keeps running with no outside calls.
 */
using System;
using UnityEngine;

public class shipMove : MonoBehaviour
{
    public  float moveTime;
    public  float minMoveTime;
    public  float maxMoveTime;
    public  float rightChance ;
    public  Animator anim;
    public  Sprite[] shipSprites;
    // Start is called before the first frame update
    void Start()
    {
        // Casting the tick count to int keeps its low bits, so each run gets a different seed.
        UnityEngine.Random.InitState((int) System.DateTime.Now.Ticks);
        moveTime = UnityEngine.Random.Range(minMoveTime, maxMoveTime);
        anim = this.GetComponent<Animator>();
        Invoke("initShipAnim", moveTime);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void initShipAnim()
    {
        Vector3 initialPosition = Vector3.zero;
        // The integer Range excludes its upper bound, so this is 0 or 1, about half the time each.
        int initPosVal = UnityEngine.Random.Range(0, 2);
        int Skin = UnityEngine.Random.Range(0, shipSprites.Length);
        transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = shipSprites[Skin];
        transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = shipSprites[Skin];
        if (initPosVal == 0)
        {
            // The ship starts 100 pixels past the left edge at half the screen height, using
            // integer division, so a height of 1081 gives 540.
            initialPosition = Camera.main.ScreenToWorldPoint(new Vector3(-100, Screen.height / 2));
            anim.Play("ShipMoveRight");
        }
        else
        {
            initialPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 100, Screen.height / 2));
            anim.Play("ShipMoveLeft");
        }
        this.transform.position = initialPosition;

        moveTime = UnityEngine.Random.Range(minMoveTime, maxMoveTime);
        Invoke("initShipAnim", moveTime);
    }
}
