/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace SelroZa
{
public class AnalyticsManager : MonoBehaviour
{
}
}
