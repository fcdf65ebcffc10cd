/*
 * Holds the goods a ship carries, up to its capacity. Load adds to them. LeaveGold either drops
 * them as a spawned gold bonus or, when there is no bonus prefab, returns them to the scenario's
 * gold chest, and either way leaves the ship empty.
 */
using UnityEngine;
using System;

public class ShipGoods : Goods
{
    public event Action onGold;

	public GameObject GoldBonus;


    public int goods;    // how many goods he has
    public int capacity = 10;

    public bool isFull
    {
        get
        {
            return goods >= capacity;
        }
    }

    /// <summary>
    /// onGold fires before the load, even when the load overflows. For example, with capacity 10
    /// and goods 8, Load(5) clamps to 10 and returns false, while Load(2) reaches exactly 10 and
    /// returns true.
    /// </summary>
    public bool Load(int arg)
    {
        OnGold();
		
        if ((goods += arg) > capacity)
        {
            goods = capacity;
            return false;
        }
        return true;
    }

    public void LeaveGold()
    {
        if (goods > 0)
        {		
			if( GetComponent<ShipView>() != null )
			GetComponent<ShipView>().effects.Gold(false);

            if (GoldBonus != null)
            {
                Vector3 pos = position;
				if( GetComponent<Fighter>() != null )
				{
					// Fighters drop the bonus 25 units behind them.
					pos = position + forward*-25;
				}
				else
				{
					pos = position;
				}
				GameObject gb = (GameObject)Instantiate(GoldBonus, pos, Quaternion.identity); 
                if (gb.GetComponent<GoldBonus>() != null)
                {
                    gb.GetComponent<GoldBonus>().Init(goods);
                }
            }
            else StealGold();

            goods = 0;
        }
    }

    public void StealGold()
    {
        if (goods > 0)
        {
            Scenario.current.goldChest.GoldOut(goods);
            goods = 0;
        }
    }

    private void OnGold()
    {
        if (onGold != null)
        {
            onGold();
        }
    }
}
