/// <summary>
/// A news entry type with no members.
/// </summary>
public class NewsItem
{
}
