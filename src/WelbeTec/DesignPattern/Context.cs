namespace WelbeTec.DesignPattern
{
    /// <summary>
    /// What IState.Handle is given.
    /// </summary>
    public class Context
    {
    }
}
