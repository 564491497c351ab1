using UnityEngine;
using UnityEngine.UI;
using OneSignalPush.MiniJSON;


namespace SelroZa
{
    /// <summary>
    /// Start is empty, so attaching this component adds no behaviour.
    /// </summary>
    public class PopUpManager : MonoBehaviour
    {



        // Start is called before the first frame update
        void Start()
        {

        }
    }
}
