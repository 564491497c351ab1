using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace SelroZa
{
/// <summary>
/// Start is empty, so attaching this component adds no behaviour.
/// </summary>
public class InAppManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
}
