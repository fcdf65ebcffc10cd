/*
 * Tracks one wave of enemies. Ships are created through the spawner from the shipsNrs codes,
 * either one per SpawnNextShip call or all at once with SpawnShips, and each ship is subscribed to
 * its destruction event. onDied is raised when the last tracked ship is lost or when RemoveEnemy
 * brings nrEnemies to zero. Once StartWave sets the wave playing, Update runs the timer and raises
 * onTimeOut when the duration ends or no enemies remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Wave : MonoBehaviour
{
	public int index = 0;
	private bool isPlaying = false;

	public Action<Wave> onDied;
	public Action<Wave> onTimeOut;
	public Action<float> onTick;
	
	private List<Component> ships = new List<Component>();
	public List<int> shipsNrs;
	public int shipsCount = 0;
	public Spawner spawner;
	public float duration = 15.0f;
	/// <summary>
	/// A live enemy count kept apart from the ships list. RemoveEnemy and AddEnemy change it
	/// without touching the list.
	/// </summary>
	private int nrEnemies = 0;
	bool isWaveStarted = false;
	int shipSpawned = 0;
	public bool hasSpawned = false;

	float timePassed = 0.0f;

	void Start()
	{
	}

	static int nr = 0;
	
	/// <summary>
	/// For example, with duration 15 and 14.99 elapsed, a 0.02 frame passes 15, so the time clamps
	/// to 15 and onTimeOut fires. The timePassed &lt; duration check then stops it from firing
	/// again.
	/// </summary>
	void Update()
	{
		if( !Game.pause && isPlaying )
		if( timePassed < duration )
		{
			timePassed += Time.deltaTime;
			// The early end needs both this wave's count at zero and the scenario reporting no
			// living enemies.
			if( timePassed >= duration || (nrEnemies == 0 && !Scenario.current.areEnemiesAlive) )
			{
				timePassed = duration;
				OnTimeOut ( this);
			}
		}
	}

	public void StartWave()
	{
		isPlaying = true;
		nrEnemies = 0;

		isWaveStarted = true;
	}

	public void SetPlaying(bool playing)
	{		
		isPlaying = playing;
	}

	public bool IsWaveStarted()
	{
		return isWaveStarted;
	}

    public static Wave Create(int index, int count, int maxShipsCount)
    {
        GameObject waveObject = new GameObject("Wave"); 
        Wave wave = waveObject.AddComponent<Wave>();

        wave.index = index;

		return wave;
    }

	/// <summary>
	/// Spawns shipsNrs[shipSpawned] and advances the cursor even if the spawner returns null. Once
	/// the codes run out or there is no spawner, it marks hasSpawned and returns null. Ships,
	/// NewShips and Krakens get the current difficulty applied; serpents don't.
	/// </summary>
	public Component SpawnNextShip()
	{
		Component comp = null;
		if( spawner != null && shipsNrs.Count > shipSpawned )
		{	
			comp = spawner.SpawnShip(shipsNrs[shipSpawned] );
			if( comp != null )
			{
				if( comp is Ship )
				{
					Ship ship = (Ship)comp;
					ship.onDestroyed += OnShipDestroyed;
					ships.Add(ship);
					ShipDifficulty diff = ship.GetComponent<ShipDifficulty>();
					if (diff != null)
					{
						diff.SetDifficulty(Game.difficulty);
					}

					nrEnemies++;
				}
           	 	else if( comp is NewShip )
            	{
					NewShip ship = (NewShip)comp;
					ship.onDest += OnShipDestroyed;
					ships.Add(ship);
					nrEnemies++;
					ShipDifficulty diff = ship.GetComponent<ShipDifficulty>();
					if (diff != null)
					{
						diff.SetDifficulty(Game.difficulty);
					}
				}
				else if( comp is Kraken )
				{
					Kraken kraken = (Kraken)comp;
					kraken.onDestroyed += OnKrakenDestroyed;
					ships.Add(kraken);
					nrEnemies++;
					KrakenDifficulty kraken_diff = kraken.GetComponent<KrakenDifficulty>();
					if (kraken_diff != null)
					{
						kraken_diff.SetDifficulty(Game.difficulty);
					}
				}
				else if( comp is SerpentBot )
				{
					SerpentBot serpent = (SerpentBot)comp;
					serpent.onDestroyed += OnSerpentDestroyed;
					ships.Add(serpent);
					nrEnemies++;
				}
			}
			Debug.Log( "Ship Count " + shipsCount + " wave " + spawner + " Spawned " + shipSpawned);

			shipSpawned++;
		}
		else
		{
			hasSpawned = true;
		}
		return comp;
	}

	public bool HasSpawned()
	{
		return hasSpawned;
	}

	public Component[] SpawnShips()
	{
		// Replaces the tracked list, so ships from earlier spawns no longer count toward onDied,
		// while nrEnemies keeps adding up.
		ships = new List<Component>();

		// Spawns min(shipsCount, shipsNrs.Count) ships and, unlike SpawnNextShip, applies no
		// difficulty.
		for (int i = 0; i < shipsCount; i++)
		{
			if (spawner != null && i < shipsNrs.Count)
			{
				Component comp = spawner.SpawnShip(shipsNrs[i]);

				if (comp is Ship)
				{
					Ship ship = (Ship)comp;
					ship.onDestroyed += OnShipDestroyed;
					ships.Add(ship);
					nrEnemies++;
				}
				else if (comp is NewShip)
				{
					NewShip ship = (NewShip)comp;
					ship.onDest += OnShipDestroyed;
					ships.Add(ship);
					nrEnemies++;
				}
				else if (comp is Kraken)
				{
					Kraken kraken = (Kraken)comp;
					kraken.onDestroyed += OnKrakenDestroyed;
					ships.Add(kraken);
					nrEnemies++;
				}
				else if (comp is SerpentBot)
				{
					SerpentBot serpent = (SerpentBot)comp;
					serpent.onDestroyed += OnSerpentDestroyed;
					ships.Add(serpent);
					nrEnemies++;
				}
			}
		}

		return ships.ToArray();
	}


	private int GetRandomShipLevel(float k)
	{
		float normCount = 50.0f;
		float deltaCount = 10.0f;

		float pirate = Mathf.Lerp(normCount + deltaCount, 0, k);
		float thief = Mathf.Lerp(0, normCount + deltaCount, k);
		float combo = normCount - deltaCount;

		float r = UnityEngine.Random.Range(0.0f, pirate + combo + thief);
		if (r <= pirate)
			return 0;
		else if (r <= pirate + combo)
			return 1;
		else
			return 2;
	}
	

	private void OnShipDestroyed(Ship ship)
	{
		ships.Remove(ship);
		nrEnemies--;
		if (ships.Count == 0)
		{
			OnDied(this);
		}
	}

	/// <summary>
	/// Human-controlled ships are removed from the list without lowering nrEnemies.
	/// </summary>
	private void OnShipDestroyed(NewShip ship)
	{
		ship.onDest -= OnShipDestroyed;
		ships.Remove(ship);
		if (!ship.IsHumanControlled)
			nrEnemies--;
		if (ships.Count == 0)
		{
			OnDied(this);
		}
	}

	public void RemoveEnemy()
	{
		nrEnemies--;
		// Fires onDied only when the count lands exactly on zero.
		if (nrEnemies == 0)
		{
			OnDied(this);
		}
	}
	public void AddEnemy()
	{
		nrEnemies++;
	}

	private void OnKrakenDestroyed(Kraken kraken)
	{
		nrEnemies--;
		ships.Remove(kraken);
		if (ships.Count == 0)
		{
			OnDied(this);
		}
	}

	private void OnSerpentDestroyed(SerpentBot bot)
	{
		bot.onDestroyed -= OnSerpentDestroyed;

		nrEnemies--;
		ships.Remove(bot);
		if (ships.Count == 0)
		{
			OnDied(this);
		}
	}
	
	/// <summary>
	/// The argument is ignored, and handlers always receive this wave.
	/// </summary>
	protected virtual void OnDied(Wave wave)
	{
		if (onDied != null)
		{
			onDied(this);
		}
	}	
	protected virtual void OnTimeOut(Wave wave)
	{
		if (onTimeOut != null)
		{
			onTimeOut(this);
		}
	}
	
	protected virtual void OnTick()
	{
		if (onTick != null)
		{
			onTick(duration - timePassed);
		}
	}
}
