/*
 * An empty MonoBehaviour that adds nothing to its base class.
 */
using UnityEngine;

namespace SelroZa
{
public class ButtonClicksManager : MonoBehaviour
{
}
}
