/// <summary>
/// Holds one global, mutable flag for input permission, true by default.
/// </summary>
public static class InputHandler {

    public static bool InputAllowed = true;
}
