using UnityEngine;

/// <summary>
/// A road section. endPoint marks where the next section attaches.
/// </summary>
public class ScrBlockController : MonoBehaviour
{
    Transform tr;

    [Header("Developer Needs")]
    public Transform endPoint;
    [Header("Debug")]
    public float Speed;
    public bool isStartMove;
    public Transform deadPoint;

    void Awake()
    {
        tr = transform;
    }

    public void InitialData(Transform deadPoint)
    {
        this.deadPoint = deadPoint;
    }

    void OnEnable()
    {
    }

    public void StartMove()
    {
        isStartMove = true;
    }

    public void Move()
    {
        // Moves along its own local right axis at Speed units per second, and only while the game
        // section is active; Speed follows the current wave's speed every frame.
        Speed = ScrBlockManager.instance.speed;
        tr.position += tr.right * Speed * Time.deltaTime;
    }
    void CalculateTrafficMinimumGap()
    {

    }


    void Update()
    {
        if (isStartMove && ScrGuiManager.instance.currentSection == SectionEnum.game)
            Move();
        // Once past the dead point the section leaves the road, and the manager lays the next one
        // at the road's end.
        if (deadPoint && Vector3.Dot(deadPoint.position - tr.position, tr.right) < 0)
        {
            ScrBlockManager.instance.createdBlocks.Remove(tr);
            Destroy(gameObject);
        }
    }
}
