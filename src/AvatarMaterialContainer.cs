/*
 * An empty component that marks itself as an IAvatarMaterialContainer; it has no members.
 */
using UnityEngine;

public class AvatarMaterialContainer : MonoBehaviour, IAvatarMaterialContainer
{
}
