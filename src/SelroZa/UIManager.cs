/*
 * An empty MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace SelroZa
{
public class UIManager : MonoBehaviour
{
}
}
