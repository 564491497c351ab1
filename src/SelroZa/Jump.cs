/*
 * Holds one float, jumpValue, and has no behaviour of its own.
 */
using UnityEngine;

namespace SelroZa
{
public class Jump : MonoBehaviour
{
    public float jumpValue;
}
}
