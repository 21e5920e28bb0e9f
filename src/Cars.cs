using UnityEngine;

/// <summary>
/// A car of the garage: its model in the scene and its data.
/// </summary>
[System.Serializable]
public class Cars
{
    public Transform model;
    public CarsData data;

    /// <summary>
    /// The data is copied and the model is kept, so both copies drive the same scene object.
    /// </summary>
    public Cars deepCopy()
    {
        Cars copy = new Cars();
        copy.model = model;
        copy.data = data.deepCopy();
        return copy;
    }
}

[System.Serializable]
public class CarsData
{
    public string name;
    public string type;
    public string description;
    public bool isLock;
    public bool asGift;
    public int price;
    public string itemId;
    public Color paint;
    public Texture camo;

    public CarsData deepCopy()
    {
        return (CarsData)MemberwiseClone();
    }
}
