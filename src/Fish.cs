/*
 * A BasicObject that adds only public fields for catch tuning, length, quality and price per cm.
 */
using UnityEngine;

public class Fish : BasicObject
{
    public float CatchAreaSize;
    public float BallSpeed;
    public int RequiredCatchHit;
    public int FishLength;
    public int quality;
    public float pricePerCm;
}
