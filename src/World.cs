/*
 * Holds the level's ships and attack targets for the current world, a circular Area. Start adds
 * every Target found under the island object. SpawnHeroShip adds the hero ship and its Target and
 * subscribes to its destruction; OnShipDestroyed unsubscribes and removes both again. The static
 * helpers read through World.current and return null when no world exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class World : Area
{
    private const string TAG = "World";

    public int enemyCount;

    public GiftSpawner giftSpawner;
    public GameObject island;
    public static World current;
    public KrakenSpawner krakenSpawner;
    public HeroSpawner playerSpawner;
    public List<Ship> ships;
    public List<Target> targets;
    public List<Target> thiefTargets;

    public void Awake()
    {
        World.current = this;
    }

    private void Start()
    {
        Target[] islandTargets = this.island.GetComponentsInChildren<Target>();
        foreach (Target targetComponent in islandTargets)
        {
            this.targets.Add(targetComponent);
        }
    }

    public static List<Ship> GetShips()
    {
        if (World.current != null)
        {
            return World.current.ships;
        }
        return null;
    }

    public static List<Target> GetTargets()
    {
        if (World.current != null)
        {
            return World.current.targets;
        }
        return null;
    }

    public bool HasNoValidEnemies()
    {
        bool rslt = true;

        foreach (Target target in targets)
        {
            // Skips hero ships, the island, dead targets and human-controlled targets; the first
            // other target means valid enemies remain, and an empty list counts as having none.
            if (target.type == NewShip.ShipType.HERO || target == Island.current.islandTarget || target.isDead || target.isHumanControlled)
            {
                continue;
            }
            else
            {
                rslt = false;
                return rslt;
            }
        }

        return rslt;
    }

    public static Vector3 GetOutPoint(Vector3 point)
    {
        if (World.current != null)
        {
            // Projects a point onto the world's rim. With the centre at the origin, radius 10 and
            // point (3,0,4), it returns (6,0,8); a point at the centre returns the centre itself.
            return World.current.position + (point - World.current.position).normalized*World.current.radius;
        }
        return Vector3.zero;
    }

    public Ship SpawnHeroShip()
    {
        Ship ship = this.playerSpawner.SpawnHero();

        this.ships.Add(ship);
        Target target = ship.GetComponent<Target>();

        if (target != null)
        {
            this.targets.Add(target);
        }

        this.RegisterShipEvents(ship);
        return ship;
    }

    private void RegisterShipEvents(Ship ship)
    {
        ship.onDestroyed += this.OnShipDestroyed;
    }

    private void UnregisterShipEvents(Ship ship)
    {
        ship.onDestroyed -= OnShipDestroyed;
    }

    private void OnShipDestroyed(Ship ship)
    {
        this.UnregisterShipEvents(ship);

        Target target = ship.GetComponent<Target>();

        if (target != null)
        {
            this.targets.Remove(target);
        }


        this.ships.Remove(ship);
    }
}
