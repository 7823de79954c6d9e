using System;

namespace WelbeTec.DesignPattern
{
    /// <summary>
    /// This is description for Interface IObservable Class (pattern implementation <see cref="http://www.dofactory.com/Patterns/PatternObserver.aspx"/>). 
    /// </summary>
    /// <typeparam name="T">The type of the t.</typeparam>
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);        
    }

    /// <summary>
    /// This is description for Interface IObserver Class (pattern implementation <see cref="http://www.dofactory.com/Patterns/PatternObserver.aspx"/>). 
    /// </summary>
    /// <typeparam name="T">The type of the t.</typeparam>
    public interface IObserver<T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T oValue);
    }
}
