using UnityEngine;

/* The background of a level; TutorialGuide.cs keeps a reference of this type.
 * 
 * Parent class: Monobehavior
 */

public class BackgroundController : MonoBehaviour
{
}
