using UnityEngine;

/* Marks a piece of ground where the path splits. PlayerController.cs looks for it on the ground
 * below the player, and keeps normal gravity and a level hit marker on it.
 * 
 * Parent class: Monobehavior
 */

public class AlternatePath : MonoBehaviour
{
}
