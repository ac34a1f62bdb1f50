/*
 * Abstract base for growable plants that holds sprites, seasons and a birth date; subclasses
 * implement planting and updateSprite.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Plant : BasicObject
{
    public SpriteRenderer _spriteRender;
    public List<Sprite> progressImage;
    public List<SeasonName> season;
    public GameDateTime birthDate;

    public abstract void planting();

    public int Age
    {
        get
        {
            // Age is 0 when there is no DayCycle instance; otherwise it is birthDate subtracted
            // from the current date.
            if (DayCycle.intance)
            {
                return DayCycle.intance.currentDateTime - birthDate;
            }
            else
            {
                return 0;
            }
        }
    }

    public abstract void updateSprite();

    private void Start()
    {
    }
}
