/// <summary>
/// Declares an empty type with no fields, methods or behaviour.
/// </summary>
public class ParseNotificationsAndroid
{
}
