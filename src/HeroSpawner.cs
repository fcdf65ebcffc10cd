/*
 * Spawns ship 0 as the player, tags it "Player" and applies the game's difficulty when it has a
 * PlayerDifficulty.
 */
using UnityEngine;

public class HeroSpawner : SpawnerHero
{
    public const string PLAYER = "Player";

    public Ship SpawnHero()
    {
        var _ship = SpawnShip(0);
        _ship.tag = PLAYER;
        var playerDifficulty = _ship.GetComponent<PlayerDifficulty>();
        if (playerDifficulty != null)
        {
            playerDifficulty.SetDifficulty(Game.difficulty);
        }
        return _ship;
    }
}
