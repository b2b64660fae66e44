using UnityEngine;

/// <summary>
/// Interface pieces shared by the station scene, such as the black screen of transitions.
/// </summary>
public class InterfaceManager : MonoBehaviour
{
    public static InterfaceManager instance;

    public UITweener blackScreen;

    void Awake()
    {
        instance = this;
    }
}
