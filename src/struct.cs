using UnityEngine;

[System.Serializable]
public class ColoredBg {
	public string name;
	public Color color;
}

[System.Serializable]
public class BackOrder {
	public string name;
	public GameObject inputKey;
	public GameObject backOrder;
}

[System.Serializable]
public struct BlocksStruct {
	public GameObject block;
	public string name;
	public int x;
	public int z;
}

[System.Serializable]
public struct InitPointsStruct {
}

[System.Serializable]
public class TrafficCar {
	public GameObject prefab;
	public int createdCount;
	public int maxCount;
}

[System.Serializable]
public struct ParticlesStruct {
	public ParticleSystem particle;
	/// <summary>
	/// The particle shows while the health factor is at or below this value.
	/// </summary>
	public float showAt;
}
