/*
 * Switches on the feverReadyEffect object when PrepareForFever is called.
 */
using UnityEngine;

namespace SelroZa
{
public class PrepareForFeaverMode : MonoBehaviour
{
    public GameObject feverReadyEffect;

    public void PrepareForFever()
    {
        feverReadyEffect.SetActive(true);
    }
}
}
