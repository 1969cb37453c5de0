namespace ALLATRO
{
    /// <summary>
    /// Marks a collectable that pays a slot pull when the player reaches it.
    /// </summary>
    public interface IWinTrigger
    {
    }
}
