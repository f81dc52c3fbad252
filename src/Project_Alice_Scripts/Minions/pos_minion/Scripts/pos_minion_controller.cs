/*
 * Empty component with no fields or methods; it adds no behaviour.
 */
using UnityEngine;

public class pos_minion_controller : MonoBehaviour
{
}
