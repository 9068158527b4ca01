/*
 * Empty component with no behaviour; it only marks its GameObject.
 */
using UnityEngine;

public class UI_ActionText : MonoBehaviour
{
}
