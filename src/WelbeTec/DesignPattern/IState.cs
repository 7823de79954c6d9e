namespace WelbeTec.DesignPattern
{
    /// <summary>
    /// This is description for Interface IState 
    /// </summary>
    public interface IState
    {
        void Handle(Context context);
    }
}
