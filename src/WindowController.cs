/// <summary>
/// What the UI holds open or under the pointer; the ground tap does nothing while either is set.
/// </summary>
public static class WindowController
{
    public static bool Serch;
    public static OwerlayWindow mouse_over_it;
}
