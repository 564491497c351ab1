using UnityEngine;

namespace SelroZa
{
public class ClickerManager : MonoBehaviour
{
    /// <summary>
    /// The tower's turn angle.
    /// </summary>
    public float angle;

    public void ResetAngleTo0()
    {
        angle = 0;
    }
}
}
