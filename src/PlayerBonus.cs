using UnityEngine;

/// <summary>
/// Tutorial bonus box: a plain Bonus that tutorial scenes spawn and keep alive by lifeTime.
/// </summary>
public class PlayerBonus : Bonus {
}
