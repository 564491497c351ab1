using UnityEngine;

namespace SelroZa
{
/// <summary>
/// Start is empty, so attaching this component adds no behaviour.
/// </summary>
public class NotificationsManger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
}
