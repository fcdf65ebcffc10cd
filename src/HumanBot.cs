/*
 * Takes over a ship from its Bot component for a while. It copies the bot's aim settings, disables
 * the bot, speeds the ship up by deltaSpeed and hunts the nearest ship other than itself and the
 * hero. After lifeTime seconds, or when a hero spawns, it re-enables the bot, asks it to retarget
 * and removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class HumanBot : Pirate
{
    private Bot bot;
    public float deltaSpeed = 1.5f;
    public float lifeTime = 180;

    /// <summary>
    /// Clearing target makes the first frame look up the nearest ship.
    /// </summary>
    private void Start()
    {
        Init();
        target = null;
    }

    protected override void OnFixedUpdate()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime < 0)
        {
            // Destroying the component takes effect only at the end of the frame, so the rest of
            // this method still runs.
            Destroy();
        }

        if (tick%obstacleDelay == 0)
        {
            GetTarget();
        }
        else
        {
            if (target == null)
            {
                target = GetTarget();
            }
        }

        // Within targetRadius it orbits and fires; otherwise it heads straight for the point ahead
        // of the target.
        if (Utils.IsDistanceLow(ship.position, PlayerTarget, targetRadius))
        {
            Fighting();
            Aim();
        }
        else
        {
            MoveTo(PlayerTarget);
        }
    }

    private void Init()
    {
        bot = gameObject.GetComponent<Bot>();
        if (bot != null)
        {
            ParametersInit(bot);
            FightInit();
            RegisterEvents();
            bot.enabled = false;
        }
        else
        {
            // With no Bot to hand control back to, the component removes itself.
            Destroy(this);
        }
    }

    private void ParametersInit(Bot bot)
    {
        aimRange = bot.aimRange;
        aimDelta = bot.aimDelta;
        behaviourDelay = bot.behaviourDelay;
    }

    private Ship GetTarget()
    {
        List<Ship> shipsList = World.GetShips();
        shipsList.Remove(gameObject.GetComponent<Ship>());
        if (Scenario.current.heroShip != null)
        {
            shipsList.Remove(Scenario.current.heroShip);
        } 
        Ship NearestShip = null;
        if (shipsList.Count > 0)
        {
            NearestShip = shipsList[0];
            // Squared distances keep the same order as real distances, so the nearest ship is
            // found without square roots; an empty list gives null.
            float distance = (NearestShip.position - position).sqrMagnitude;
            foreach (Ship someShip in shipsList)
            {
                float someDistance = (someShip.position - position).sqrMagnitude;
                if (someDistance < distance)
                {
                    NearestShip = someShip;
                    distance = someDistance;
                }
            }
        }
        return NearestShip;
    }

    private void Destroy()
    {
        if (bot != null)
        {
            bot.enabled = true;
            bot.UpdateTarget();
        }
        Destroy(this);
    }


    private void OnHeroSpawned(Ship arg)
    {
        Destroy();
    }


    protected override void RegisterEvents()
    {
        Scenario.current.onHeroSpawned += OnHeroSpawned;
    }

    public void UnRegister(NewShip ship)
    {
        ship.onDest -= UnRegister;
        UnregisterEvents();
    }

    protected override void RegisterShipEvent(NewShip ship)
    {
        ship.onDest += UnRegister;
        // Example: a max speed of 10 becomes 15 with the default deltaSpeed of 1.5.
        ship.GetMove().ChangeMaxSpeed(ship.GetMove().MaxSpeed * deltaSpeed);
        ship.GetMove().onMaxSpeedChanged += FightInit;
    }
}
