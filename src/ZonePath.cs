using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Модель движения, используемая в навигационной системе "ZonePath". 
/// Считается, что карта состоит из блоков. 
/// Блоки, в которых сходятся множество дорог являются "шлюзами", определяющими направления, маршруты и кратчайший путь к точке назначения.
/// </summary>
[Serializable]
public class ZonePath {

	[Serializable]
	public class Zone 
	{
		public int num;
		public List<Rout> routs;
		public List<Gate> gates;

		public Zone (int num){
			this.num = num;
			routs = new List<Rout>();
			gates = new List<Gate>();
		}

		public Vector3 GetNearGate(int target, Vector3 point) 
		{
			Vector3 result = point;
			// When several routes or gates match, a later matching gate overrides an earlier one,
			// since dist is reset for each gate.
			foreach (ZonePath.Rout rout in routs) 
			{
				if(rout.targetZone == target)
				{
					foreach(ZonePath.Gate gate in gates)
					{
						if(gate.toZone == rout.nextZone)
						{
							float dist = Mathf.Infinity;
							foreach(Block block in gate.blocks)
							{
								// Closed gate blocks are skipped; if every block is closed, the
								// caller's own point is returned.
								if((block.point - point).sqrMagnitude < dist && !block.close) 
								{
									result = block.point;
									dist = (block.point - point).sqrMagnitude;
								}
							}
						}
					}
				}
			}
			return result;
		}
	}

	[Serializable]
	public class Gate 
	{
		public List<Block> blocks;	// розыгрыш шлюза
		public int toZone;			// точка назначения

		public Gate (int toZone)
		{
			this.toZone = toZone;
			blocks = new List<Block>();
		}
	}
	
	[Serializable]
	public class Rout			// маршрут, из каждой зоны по одному маршруту
	{
		public int nextZone;	// шлюз
		public int targetZone;	// назначение

		public Rout (int targetZone)
		{
			this.targetZone = targetZone;
			// Until nextZone is set, the route goes straight to the target zone.
			this.nextZone = targetZone;
		}
	}
}
