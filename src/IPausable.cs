/// <summary>
/// Objects that can be stopped and later carried on.
/// </summary>
public interface IPausable
{
    void Pause();

    void Resume();
}
