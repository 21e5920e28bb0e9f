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
