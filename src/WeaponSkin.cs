using UnityEngine;

/// <summary>
/// The skin shown on a weapon model.
/// </summary>
public class WeaponSkin : MonoBehaviour
{
    public int skin;

    public void AssignSkin(int number)
    {
        skin = number;
    }
}
