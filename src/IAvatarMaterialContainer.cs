/// <summary>
/// A marker interface with no members, implemented by AvatarMaterialContainer.
/// </summary>
public interface IAvatarMaterialContainer
{
}
