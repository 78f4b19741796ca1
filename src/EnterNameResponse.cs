/// <summary>
/// Server answer to entering a name; it adds nothing to ServerResponse.
/// </summary>
public class EnterNameResponse : ServerResponse
{
}
