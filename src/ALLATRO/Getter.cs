/*
 * Declares a parameterless delegate that reads and returns a value.
 */
namespace ALLATRO
{
    public delegate T Getter<T>();
}
