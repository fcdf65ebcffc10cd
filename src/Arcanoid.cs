/*
 * Pirate bot steered by a small mission state machine. Each frame it runs an entry action once
 * when the mission changes, and while fighting within aim range it orbits and fires. Movement is
 * ordered only on entering Fight or Complete, because the periodic behaviour step is empty. Start
 * puts the mission into Sail, and UpdateTarget picks the target point again from the current
 * mission, heading for the map's out point when the mission is Complete.
 */
using UnityEngine;

public class Arcanoid : Pirate
{
    /// <summary>
    /// Holds the current and previous mission. Set shifts current into prev, so prev differs from
    /// current only until Set is called again.
    /// </summary>
    private class Mission
    {
        public enum Type
        {
            No = 0,
            Fight = 1,
            Sail = 2,
            Complete = 3
        }

        private Type currentState;
        private Type prevState;

        public Type current
        {
            get
            {
                return this.currentState;
            }
        }

        public Type prev
        {
            get
            {
                return this.prevState;
            }
        }

        public Mission(Type arg)
        {
            prevState = currentState = arg;
        }

        public Mission() : this(Type.No)
        {
        }

        public void Set(Type arg)
        {
            prevState = currentState;
            currentState = arg;
        }

        public void Reset()
        {
            currentState = prevState;
        }
    }

    private readonly Mission mission = new Mission();

    public float cowardice = 0.5f;
    public float fightingTime = 60;

    private bool fight;
    private bool sail;

    public float sailTime;
    private float timer;


    private Vector3 OutPoint
    {
        get
        {
            return World.GetOutPoint(ship.position);
        }
    }

    void Start()
    {
        mission.Set(Mission.Type.Sail);
    }


    protected override void OnFixedUpdate()
    {
        timer += Time.deltaTime;

        if (mission.current == Mission.Type.Fight)
        {
            // A ship whose healthState is at or below cowardice (0.5 by default), or that has been
            // fighting longer than fightingTime seconds, resets targetPoint to the player point.
            if (ship.GetHealth().healthState <= cowardice || timer > fightingTime)
            {
                targetPoint = PlayerTarget;
            }
        }
        // The entry action runs only on the frame a change is seen, because the Set at the end of
        // this method then makes prev equal current. Example: Start sets Sail over No, so the
        // first frame calls ToSail once.
        if (mission.prev != mission.current)
        {
            switch (mission.current)
            {
                case Mission.Type.Sail:
                    ToSail();
                    break;
                case Mission.Type.Fight:
                    ToFight();
                    break;
                case Mission.Type.Complete:
                    ToOut();
                    break;
                default:
                    break;
            }
        }

        if (Utils.IsDistanceLow(ship.position, PlayerTarget, aimRange))
        {
            if (mission.current == Mission.Type.Fight)
            {
                Fighting();
            }
            Aim();
        }
        mission.Set(mission.current);
    }

    protected override void UpdateBehaviour()
    {
    }

    private void ToFight()
    {
        targetPoint = PlayerTarget;
        MoveTo(targetPoint);
    }

    private void ToSail()
    {
    }

    private void ToOut()
    {
        targetPoint = OutPoint;
        MoveTo(targetPoint);
    }


    /// <summary>
    /// Removes itself from onMoveEnded before destroying the ship, so it cannot stay subscribed.
    /// </summary>
    private void OnOut()
    {
        ship.GetMove().onMoveEnded -= OnOut;        
        ship.Destroy();
    }


    /// <summary>
    /// The hero ship becomes the target whenever one exists; with no hero, the previous target
    /// stays.
    /// </summary>
    public override void UpdateTarget()
    {
        if (Scenario.current.heroShip != null)
        {
            target = Scenario.current.heroShip;
        }

        switch (mission.current)
        {
            case Mission.Type.Fight:
                targetPoint = PlayerTarget;
                break;
            case Mission.Type.Sail:
                break;
            case Mission.Type.Complete:
                targetPoint = OutPoint;
                break;
            default:
                break;
        }
    }

    void Update()
    {
    }
}
