using UnityEngine;

/// <summary>
/// The station camera. Station buttons set where it centres, the limits it may move within, and
/// whether it moves and zooms.
/// </summary>
public class GameCameraMovement : MonoBehaviour
{
    public static GameCameraMovement instance;

    public Transform centerVector;
    public float maxX;
    public float minX;
    public float maxY;
    public float minY;
    public float maxHeight;
    public bool moving;
    public bool zoom;

    void Awake()
    {
        instance = this;
    }
}
