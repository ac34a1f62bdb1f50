// The creatures' prefabs: the enemy (Enemy, enemyWalk, its layer sorting and use message, its hurt and die sounds)
// that drops wood, and a wandering critter (WalkAI) with its four directions' frames.
using System.Linq;
using UnityEngine;

public static partial class Catalogue
{
    public static Sprite[] Frames(int n) => Enumerable.Range(0, n).Select(i => new Sprite()).ToArray();

    static void Creatures()
    {
        GameObject enemy = Prefab("Creature\\Enemy", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator),
            typeof(PixelCrushers.DialogueSystem.Wrappers.Usable), typeof(basicCharacter), typeof(Enemy), typeof(enemyWalk));
        enemy.GetComponent<BoxCollider2D>().isTrigger = true;   // the player is hurt on touching it
        Enemy hurt = Scenes.Fill(enemy.GetComponent<Enemy>());
        (hurt.maxHealth, hurt.hitColliders, hurt.woodType, hurt.woodId) = (3, new Collider2D[4], new[] { "Rock" }, new[] { "Wood" });
        enemyWalk walk = enemy.GetComponent<enemyWalk>();
        (walk.rigb, walk.anim) = (enemy.GetComponent<Rigidbody2D>(), enemy.GetComponent<Animator>());
        Scenes.Fill(walk);
        (walk.maxTurnTime, walk.playerFoundDistance, walk.playerLoseDistance, walk.playerFoundMoveSpeed, walk.playerHurtMoveSpeed) = (3, 3, 6, 1.5f, 2);
        (enemy.layer, walk.dirMask.value, walk.tilemapMask.value) = (8, 1, 1);   // its casts see the walls on the Default layer, not itself

        GameObject critter = Prefab("Creature\\Critter", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(WalkAI));
        critter.layer = 2;   // Ignore Raycast: its look ahead does not see itself
        WalkAI ai = critter.GetComponent<WalkAI>();
        (ai.speed, ai.range) = (1.5f, 5);
        (ai.spritesUp, ai.spritesLeft, ai.spritesDown, ai.spritesRight) = (Frames(4), Frames(4), Frames(4), Frames(4));
    }
}
