/// <summary>
/// Keeps static tallies of enemy ships spawned and still alive, per category and overall. AddTotal
/// raises a category's total and alive counts together with TotalShips. RemoveEnemy lowers the
/// category's alive count and AliveShips. AliveShips itself rises only through ReturnEnemy or the
/// ShipsAlive setter. Reset zeroes every counter.
/// </summary>
public static class ShipsCounter
{
	/// <summary>
	/// Type codes are passed around as ints and matched by casting these values.
	/// </summary>
	public enum ShipsTypes {
		PIRATE = 0,
		PIRATEDEF = 1,
		PIRATEFAST = 2,
		THIEF = 3,
		COMBO = 4,
		BIGBOSS = 5,
		DIVER = 6,
		ICEBREAKER = 7,
		DRAGON = 8,
		KRAKENPINK = 9,
		KRAKENPURPLE = 10,
		KRAKENBLUE = 11,
		KRAKENGREEN = 12,
		KRAKENPAPA = 13
	}
/* 
	Pirates 	= 0, 1, 2
	Thieves 	= 3
	Combos 		= 4
	BigBoss 	= 5
	Divers 		= 6
	Icebreakers 	= 7
	Dragons 	= 8
	Kraken 		= 9, 10, 11, 12, 13 
*/
	public static int TotalShips = 0;

	//*** Total all ships*/
	public static int TotalPirates = 0;
	public static int TotalThieves = 0;
	public static int TotalCombos = 0;
	public static int TotalDivers = 0;
	public static int TotalDragons = 0;
	public static int TotalIcebreakers = 0;
	public static int TotalKraken = 0;
	public static int TotalBigBossPirates = 0;

	//*** Alive ships of type ALIVE_TYPE*/
	public static int AliveShips = 0;		// Total Ships still alive
	public static int AlivePirates = 0;
	public static int AliveThieves = 0;
	public static int AliveCombos = 0;
	public static int AliveDivers = 0;
	public static int AliveDragons = 0;
	public static int AliveIcebreakers = 0;
	public static int AliveKraken = 0;
	public static int AliveBigBossPirates = 0;

	/// <summary>
	/// The counters are static, so they carry over until Reset is called.
	/// </summary>
	public static void Reset()
	{
		TotalShips = 0;
		TotalPirates = 0;
		TotalThieves = 0;
		TotalCombos = 0;
		TotalDivers = 0;
		TotalDragons = 0;
		TotalIcebreakers = 0;
		TotalKraken = 0;
		TotalBigBossPirates = 0;

		AliveShips = 0;
		AlivePirates = 0;
		AliveThieves = 0;
		AliveCombos = 0;
		AliveDivers = 0;
		AliveDragons = 0;
		AliveIcebreakers = 0;
		AliveKraken = 0;
		AliveBigBossPirates = 0;
	}
	

	/// <summary>
	/// Takes a ShipsTypes code, and each call counts one spawned ship.
	/// </summary>
	public static void AddTotal( int shipType )
	{
		switch( shipType )
		{
		// All three pirate variants share the pirate counters.
		case (int)ShipsTypes.PIRATE:
		case (int)ShipsTypes.PIRATEDEF:
		case (int)ShipsTypes.PIRATEFAST:
			TotalPirates++;
			AlivePirates++;
			break;
		case (int)ShipsTypes.THIEF:			
			TotalThieves++;
			AliveThieves++;
			break;
		case (int)ShipsTypes.COMBO:
			TotalCombos++;
			AliveCombos++;
			break;

		case (int)ShipsTypes.BIGBOSS:
			TotalBigBossPirates++;
			AliveBigBossPirates++;
			break;

		case (int)ShipsTypes.DIVER:
			TotalDivers++;
			AliveDivers++;
			break;			
		case (int)ShipsTypes.ICEBREAKER: 
			TotalIcebreakers++; 
			AliveIcebreakers++; 
			break;
		case (int)ShipsTypes.DRAGON: 
			TotalDragons++; 
			AliveDragons++; 
			break;
		// The five kraken variants share the kraken counters.
		case (int)ShipsTypes.KRAKENPINK:
		case (int)ShipsTypes.KRAKENPURPLE:
		case (int)ShipsTypes.KRAKENBLUE:
		case (int)ShipsTypes.KRAKENGREEN:
		case (int)ShipsTypes.KRAKENPAPA:
			TotalKraken++;
			AliveKraken++;
			break;
		}
		// Runs for every code, so an unknown type still counts toward TotalShips but toward no
		// category.
		TotalShips++;
	} // AddTotal
	
	//*** Use this function when an enemy is destroy*/
	public static void RemoveEnemy( int shipType )
	{
		// Category counts have no lower bound and can drop below zero if a type is removed more
		// often than it was added.
		switch( shipType )
		{
		case (int)ShipsTypes.PIRATE:
		case (int)ShipsTypes.PIRATEDEF:
		case (int)ShipsTypes.PIRATEFAST:
			AlivePirates--;
			break;
		case (int)ShipsTypes.THIEF:			
			AliveThieves--;
			break;
		case (int)ShipsTypes.COMBO:
			AliveCombos--;
			break;
			
		case (int)ShipsTypes.BIGBOSS:
			AliveBigBossPirates--;
			break;		

		case (int)ShipsTypes.DIVER:
			AliveDivers--;
			break;				
		case (int)ShipsTypes.ICEBREAKER: 
			AliveIcebreakers--; 
			break;
		case (int)ShipsTypes.DRAGON: 
			AliveDragons--; 
			break;
		case (int)ShipsTypes.KRAKENPINK:
		case (int)ShipsTypes.KRAKENPURPLE:
		case (int)ShipsTypes.KRAKENBLUE:
		case (int)ShipsTypes.KRAKENGREEN:
		case (int)ShipsTypes.KRAKENPAPA:
			AliveKraken--;
			break;
		} //  switch
		
		// AliveShips is floored at zero, and it drops even for a code that matches no case.
		if( AliveShips> 0 )
			AliveShips--;
		
	} // RemoveEnemy

	/// <summary>
	/// Counts a ship back as alive without touching any category.
	/// </summary>
	public static void ReturnEnemy()
	{
		AliveShips++;		
	}


	public static int ShipsTotal
	{
		get
		{
			return TotalShips;
		}
	} // Ship Total

	//*** Get Ship */
	public static int ShipsAlive
	{
		// The setter overwrites the alive total directly and bypasses the category counts.
		get{ return AliveShips; }
		set{ AliveShips = value; }
	}
} // ShipsCounter
